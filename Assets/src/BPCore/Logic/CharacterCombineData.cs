using BPCore.Data;

namespace BPCore.Logic
{
	//! How characters of one grade combine: the gacha whose stock is drawn and the combine type.
	public class CharacterCombineData
	{
		public int gachaType { get; set; }
		// CharacterCombineType value.
		public int combineID { get; set; }

		public static CharacterCombineData LoadFromPlist(PList plist)
		{
			CharacterCombineData data = new CharacterCombineData();
			data.gachaType = (int)plist["gachaType"];
			data.combineID = (int)plist["combineID"];
			return data;
		}
	}
}
