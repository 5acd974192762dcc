using UnityEngine;

/// <summary>
/// Frames of a sprite sheet laid out in a grid of equal cells, numbered in reading order from the
/// top left: with 4x4 cells frame 0 is the top-left cell, frame 4 the first cell of the second row.
/// </summary>
public class TextureMapper
{
	readonly int horizontalCount;
	readonly int verticalCount;

	/// <summary>
	/// Counts below 1 are taken as 1.
	/// </summary>
	public TextureMapper(int horizontalCount, int verticalCount)
	{
		this.horizontalCount = Mathf.Max(horizontalCount, 1);
		this.verticalCount = Mathf.Max(verticalCount, 1);
	}

	/// <summary>
	/// UV width of one frame, e.g. 0.25 for four columns.
	/// </summary>
	public float width
	{
		get { return 1f / horizontalCount; }
	}

	/// <summary>
	/// UV height of one frame, e.g. 0.25 for four rows.
	/// </summary>
	public float height
	{
		get { return 1f / verticalCount; }
	}

	/// <summary>
	/// UV of the frame's lower-left corner (UVs count up from the bottom of the texture). Frames past
	/// the last wrap around to the first; negative frames count back from the last.
	/// </summary>
	public Vector2 GetOffset(int frame)
	{
		int count = horizontalCount * verticalCount;
		frame = ((frame % count) + count) % count;
		int column = frame % horizontalCount;
		int row = frame / horizontalCount;
		return new Vector2(column * width, 1f - (row + 1) * height);
	}
}
