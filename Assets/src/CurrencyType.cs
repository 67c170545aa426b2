/// <summary>
/// What a price is paid in (the data tables' priceType values).
/// </summary>
public enum CurrencyType
{
	GOLD = 1,
	CASH = 2,
}
