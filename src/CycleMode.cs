/// <summary>
/// Direction for cycling through a sequence: next or previous.
/// </summary>
public enum CycleMode {
	Next,
	Prev
}
