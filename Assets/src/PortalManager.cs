/// <summary>
/// The stage's tile portals (GameManager holds one per stage).
/// </summary>
public class PortalManager
{
}
