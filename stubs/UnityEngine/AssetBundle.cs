// Part of the stand-in for the Unity engine: AssetBundle (no bundles are ever loaded here; Unload frees nothing).
namespace UnityEngine
{
	public sealed class AssetBundle : Object
	{
		public void Unload(bool unloadAllLoadedObjects)
		{
			destroyed = true;
		}
	}
}
