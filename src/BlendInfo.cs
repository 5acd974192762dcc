/// <summary>
/// Value record pairing an integer weight and index with a float time, returned by
/// AnimationInfo.GetBlendInfo.
/// </summary>
public struct BlendInfo {
	public int weight;
	public float time;
	public int index;
}
