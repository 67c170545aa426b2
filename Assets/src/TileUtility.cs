using UnityEngine;

public static class TileUtility
{
	/// <summary>
	/// Local position of a cell on a board of stageRow by stageColumn cells of width by height,
	/// centred on the board's origin. Row 0 is the top row, column 0 the left one.
	/// </summary>
	public static Vector3 RowColumnToPosition(int stageRow, int stageColumn, float width, float height, int row, int column)
	{
		float x = (column - (stageColumn - 1) * 0.5f) * width;
		float y = ((stageRow - 1) * 0.5f - row) * height;
		return new Vector3(x, y, 0f);
	}
}
