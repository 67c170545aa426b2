using BPCore.Data;
using BPCore.Logic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The special shop offer shown on the main map: a package of the IAP table that can be bought
/// only so often (a buy type), offered once a day while it can still be bought.
/// </summary>
public class SpecialOfferManager : TMonoSingleton<SpecialOfferManager>
{
	private const string m_kShownDayKey = "SpecialOfferDay";

	/// <summary>
	/// True when an offer is due to be shown on the map now; the day is then remembered, so it
	/// is shown once a day.
	/// </summary>
	public bool IsShowSpecialOffer
	{
		get
		{
			string today = TimeUtility.ServerBaseUtcNow.ToString("yyyyMMdd");
			if (PlayerPrefs.GetString(m_kShownDayKey, string.Empty) == today)
			{
				return false;
			}
			foreach (IAPData data in LogicDataManager.Instance.IAPDataStorage.IAPDataDict.Values)
			{
				if (data.buy_type != IAPBuyType.kNone && ClientDataManager.Instance.CheckIAPCount(data.ID))
				{
					PlayerPrefs.SetString(m_kShownDayKey, today);
					return true;
				}
			}
			return false;
		}
	}
}
