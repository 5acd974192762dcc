/// <summary>
/// Contract for anything that can return BlendInfo for a named control parameter.
/// </summary>
public interface AnimationInfo {
	BlendInfo GetBlendInfo(string control_param);
}
