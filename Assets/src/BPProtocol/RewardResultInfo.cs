using System.Collections.Generic;

namespace BPProtocol
{
	/// <summary>
	/// What a reward added. CharacterInfos and ItemInfos start empty, since an empty list is not on
	/// the wire and ClientDataManager.GiveReward walks both without a null check.
	/// </summary>
	public class RewardResultInfo
	{
		public int Gold { get; set; }
		public int Cash { get; set; }
		public int Life { get; set; }
		public int UnlimitedLife { get; set; }
		public List<CharacterInfo> CharacterInfos { get; set; } = new List<CharacterInfo>();
		public List<ItemInfo> ItemInfos { get; set; } = new List<ItemInfo>();
		public List<DecoInfo> DecoInfos { get; set; }
	}
}
