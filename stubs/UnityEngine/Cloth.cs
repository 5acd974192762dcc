// Part of the stand-in for the Unity engine: cloth as a data holder (nothing is simulated).
namespace UnityEngine
{
	/// <summary>A cloth simulation's on/off switch.</summary>
	public class Cloth : Component
	{
		public bool enabled = true;
	}
}
