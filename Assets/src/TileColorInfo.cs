/// <summary>
/// Tile colour. none is no colour, random (any colour) is resolved to one of the six characters
/// when a tile is made; the order from None to Kitty also indexes the editor's colour toggles and
/// EditorUnderlayObjectHelper's footprints. None and kRandom are the editor's spellings.
/// </summary>
public enum TileColorInfo
{
	none = 0,
	None = none,
	random = 1,
	kRandom = random,
	MyMelody = 2,
	Keroppi = 3,
	TuxedoSam = 4,
	XO = 5,
	Purin = 6,
	Kitty = 7,
}
