/// <summary>
/// A cover over a board cell (wrap, tunnel) that matches next to it break.
/// </summary>
public class TileWrapper
{
	public TileKind				m_kind;
	public TileColorInfo		m_colorInfo;
}
