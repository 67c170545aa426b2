namespace BPProtocol
{
	/// <summary>
	/// What a reward gives. Spellings from different screens are aliases of one value (kApple is life).
	/// </summary>
	public enum RewardType
	{
		kGold = 1,
		Gold = kGold,
		kCash = 2,
		Cash = kCash,
		kItem = 3,
		Item = kItem,
		ITEM = kItem,
		kLife = 4,
		kApple = kLife,
		Life = kLife,
		kCharacterFull = 5,
		Character = kCharacterFull,
		kCharacterPiece = 6,
		kMembership = 7,
		UnlimitedLife = 8
	}
}
