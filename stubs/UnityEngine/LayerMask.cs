// Part of the stand-in for the Unity engine: LayerMask, the layer bit mask, and the table of layer names.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Bit mask of layers (bit n set = layer n included); converts to and from int.</summary>
	public struct LayerMask
	{
		int m_Mask;

		static readonly Dictionary<int, string> names = new Dictionary<int, string>
		{
			{ 0, "Default" },
			{ 1, "TransparentFX" },
			{ 2, "Ignore Raycast" },
			{ 4, "Water" },
			{ 5, "UI" },
		};

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>Layer number of the named layer, or -1 when no layer has that name.</summary>
		public static int NameToLayer(string layerName)
		{
			lock (names)
			{
				foreach (KeyValuePair<int, string> pair in names)
				{
					if (pair.Value == layerName)
						return pair.Key;
				}
			}
			return -1;
		}

		/// <summary>Name of layer, or "" when it has none.</summary>
		public static string LayerToName(int layer)
		{
			lock (names)
			{
				string name;
				return names.TryGetValue(layer, out name) ? name : "";
			}
		}

		/// <summary>Host hook: names layer (0..31); a null or empty name removes it.</summary>
		public static void SetLayerName(int layer, string layerName)
		{
			if (layer < 0 || layer > 31)
				throw new System.ArgumentOutOfRangeException("layer", "Layer numbers run from 0 to 31.");
			lock (names)
			{
				if (string.IsNullOrEmpty(layerName))
					names.Remove(layer);
				else
					names[layer] = layerName;
			}
		}
	}
}
