using BPCore.Data;

namespace BPCore.Logic
{
	public class IAPData
	{
		public int ID { get; set; }
		// Store product id and the price shown before the store answers (for IAPManager).
		public string productID { get; set; }
		public string price { get; set; }
		public IAPBuyType buy_type { get; set; }
		// Purchases allowed per buy_type period.
		public int buy_count { get; set; }

		public static IAPData LoadFromPlist(PList plist)
		{
			IAPData data = new IAPData();
			data.ID = (int)plist["ID"];
			data.productID = (string)plist["productID"];
			data.price = (string)plist["price"];
			data.buy_type = (IAPBuyType)(int)plist["buy_type"];
			data.buy_count = (int)plist["buy_count"];
			return data;
		}
	}
}
