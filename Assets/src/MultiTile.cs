/// <summary>
/// A tile that covers several cells (GameManager keeps them by id).
/// </summary>
public class MultiTile
{
}
