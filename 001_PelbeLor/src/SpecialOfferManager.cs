using System;
using PelbeLor.Library;

/// <summary>
/// The special shop offer shown on the main map.
/// </summary>
public class SpecialOfferManager : TMonoSingleton<SpecialOfferManager>
{
	/// <summary>
	/// True when an offer is due to be shown on the map now.
	/// </summary>
	public bool IsShowSpecialOffer
	{
		get { throw new NotImplementedException("#8"); }
	}
}
