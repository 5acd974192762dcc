/// <summary>
/// Selection change styles: no animation, or animating to the left or right.
/// </summary>
public enum SelectionMethod {
    DONT_ANIMATE,
    ANIMATE_LEFT,
    ANIMATE_RIGHT
}
