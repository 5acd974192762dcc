/// <summary>
/// Pivot handling options: none, fixed alignment or free alignment.
/// </summary>
public enum PivotType {
    none,
    fixedAlign,
    freeAlign
}
