/*
 * Holds the game's fixed tuning numbers, read in one pass from a plist dict whose keys match the
 * property names exactly.
 */
using BPCore.Data;

namespace BPCore.Logic
{
	/// <summary>
	/// A plain record with public setters, so code holding it can change values after loading.
	/// </summary>
	public class GameConstantsData
	{
		public int MaxLife { get; set; }
		public int LifeRefreshMinute { get; set; }
		public int LifeRefreshAmount { get; set; }
		// Hour of the day (UTC) at which daily counts reset.
		public int DailyRefreshTime { get; set; }
		public int DailyRewardRefreshPriceType { get; set; }
		public int DailyRewardRefreshPrice { get; set; }
		public int CashChestMinStage { get; set; }
		public int CashChestMaxCash { get; set; }
		public int CashChestStartCash { get; set; }
		// Hours.
		public int GiftBoxDelayTime { get; set; }
		public int GiftBoxExpiredTime { get; set; }
		public int ShareDailyLimit { get; set; }
		public int ShareRewardGold { get; set; }
		public int StageContinuePrice { get; set; }

		public static GameConstantsData LoadFromPlist(PList plist)
		{
			// Every key is required: a missing one throws KeyNotFoundException, and a real or
			// string value throws InvalidCastException because the boxed object must be an int.
			GameConstantsData data = new GameConstantsData();
			data.MaxLife = (int)plist["MaxLife"];
			data.LifeRefreshMinute = (int)plist["LifeRefreshMinute"];
			data.LifeRefreshAmount = (int)plist["LifeRefreshAmount"];
			data.DailyRefreshTime = (int)plist["DailyRefreshTime"];
			data.DailyRewardRefreshPriceType = (int)plist["DailyRewardRefreshPriceType"];
			data.DailyRewardRefreshPrice = (int)plist["DailyRewardRefreshPrice"];
			data.CashChestMinStage = (int)plist["CashChestMinStage"];
			data.CashChestMaxCash = (int)plist["CashChestMaxCash"];
			data.CashChestStartCash = (int)plist["CashChestStartCash"];
			data.GiftBoxDelayTime = (int)plist["GiftBoxDelayTime"];
			data.GiftBoxExpiredTime = (int)plist["GiftBoxExpiredTime"];
			data.ShareDailyLimit = (int)plist["ShareDailyLimit"];
			data.ShareRewardGold = (int)plist["ShareRewardGold"];
			data.StageContinuePrice = (int)plist["StageContinuePrice"];
			return data;
		}
	}
}
