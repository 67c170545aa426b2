/// <summary>
/// An object under the tiles (GameManager keeps them by id).
/// </summary>
public class UnderlayObject
{
}
