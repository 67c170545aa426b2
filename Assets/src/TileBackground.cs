/// <summary>
/// The board's background cells (GameManager holds one per stage).
/// </summary>
public class TileBackground
{
}
