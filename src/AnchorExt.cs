/// <summary>
/// Nine anchor positions forming a three-by-three grid of upper, middle and lower rows by left,
/// center and right columns.
/// </summary>
public enum AnchorExt {
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    LowerLeft,
    LowerCenter,
    LowerRight
}
