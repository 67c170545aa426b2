namespace BPCore.Logic
{
	//! Special values of CharacterData.type (same numbers as BPCore.Data.CharacterType).
	public enum CharacterDataType
	{
		kGudetama = 7,
		kBomb = 8,
		kGoddess = 10,
		kElite = 11,
	}
}
