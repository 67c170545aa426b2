namespace BPCore.Data
{
	//! Special values of CharacterData.type.
	public enum CharacterType
	{
		MASTER = 7,
		GUEST = 8,
		EX = 11,
	}
}
