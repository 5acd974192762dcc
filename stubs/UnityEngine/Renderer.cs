// Part of the stand-in for the Unity engine: renderers as data holders (enabled flag, materials, world bounds, visibility).
namespace UnityEngine
{
	/// <summary>
	/// Makes an object show up: its materials, its world bounds and whether any camera sees it. Nothing is drawn;
	/// the cameras' render pass marks it visible and sends OnBecameVisible/OnBecameInvisible to its object.
	/// </summary>
	public class Renderer : Component
	{
		bool _enabled = true;
		Material[] mats = new Material[0];

		/// <summary>Instance id of this renderer while a camera sees it; a copy made by Instantiate starts unseen.</summary>
		internal int visibleAs;

		/// <summary>The render pass in which a camera last saw this renderer.</summary>
		internal int seenMark;

		/// <summary>A disabled renderer is not drawn and not visible; its scripts keep running.</summary>
		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>True while some camera sees it (set by the cameras' render pass each frame).</summary>
		public bool isVisible
		{
			get { return visibleAs != 0 && visibleAs == instanceId; }
		}

		/// <summary>The first material as assigned, shared with whatever else uses it.</summary>
		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set
			{
				if (mats.Length == 0)
					mats = new Material[1];
				mats[0] = value;
			}
		}

		/// <summary>A copy of the material array as assigned.</summary>
		public Material[] sharedMaterials
		{
			get { return (Material[])mats.Clone(); }
			set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		/// <summary>The first material, made this renderer's own copy on first access, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (mats.Length == 0)
					return null;
				mats[0] = Own(mats[0]);
				return mats[0];
			}
			set { sharedMaterial = value; }
		}

		/// <summary>Every material, each made this renderer's own copy; the array itself is a copy.</summary>
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < mats.Length; i++)
					mats[i] = Own(mats[i]);
				return (Material[])mats.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(Material m)
		{
			if (m == null || m.instanceFor == instanceId)
				return m;
			var copy = new Material(m);
			copy.name = m.name + " (Instance)";
			copy.instanceFor = instanceId;
			return copy;
		}

		/// <summary>World axis-aligned box around the mesh of the object's MeshFilter (else a unit box), as the transform places it.</summary>
		public Bounds bounds
		{
			get
			{
				var local = new Bounds(Vector3.zero, Vector3.one);
				MeshFilter filter = owner.GetComponent(typeof(MeshFilter)) as MeshFilter;
				if (filter != null && filter.sharedMesh != null)
					local = filter.sharedMesh.bounds;
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 lo = local.min, hi = local.max;
				Vector3 min = m.MultiplyPoint3x4(lo), max = min;
				for (int i = 1; i < 8; i++)
				{
					Vector3 p = m.MultiplyPoint3x4(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z));
					min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
					max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	/// <summary>Draws the mesh of the object's MeshFilter.</summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Draws the particles of the object's legacy ParticleEmitter.</summary>
	public class ParticleRenderer : Renderer
	{
	}
}
