using System;
using System.Globalization;

using BPCore.Data;

namespace BPCore.Logic
{
	//! What one gacha sells over a time window (UTC) and its price.
	public class GachaStockData
	{
		public int stockId { get; set; }
		public int gachaType { get; set; }
		// Item (IngameItemType) that pays for one draw instead of currency.
		public int couponID { get; set; }
		public int priceType { get; set; }
		public int priceValue { get; set; }
		public int priceDiscountValue { get; set; }
		public DateTime startTime { get; set; }
		public DateTime endTime { get; set; }
		// Odds in percent of drawing a character of grade S, A, B and C.
		public int probS { get; set; }
		public int probA { get; set; }
		public int probB { get; set; }
		public int probC { get; set; }

		public static GachaStockData LoadFromPlist(PList plist)
		{
			GachaStockData data = new GachaStockData();
			data.stockId = (int)plist["stockId"];
			data.gachaType = (int)plist["gachaType"];
			data.couponID = (int)plist["couponID"];
			data.priceType = (int)plist["priceType"];
			data.priceValue = (int)plist["priceValue"];
			data.priceDiscountValue = (int)plist["priceDiscountValue"];
			data.startTime = DateTime.Parse((string)plist["startTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.endTime = DateTime.Parse((string)plist["endTime"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
			data.probS = (int)plist["probS"];
			data.probA = (int)plist["probA"];
			data.probB = (int)plist["probB"];
			data.probC = (int)plist["probC"];
			return data;
		}
	}
}
