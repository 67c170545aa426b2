namespace BPCore.Logic
{
	//! A decoration item for sale: locked and unlocked prices.
	public class DecorationData
	{
		public int DecoID { get; set; }
		public int CurrencyTypeUnlock { get; set; }
		public int CurrencyValueUnlock { get; set; }
		public int CurrencyTypeOriginal { get; set; }
		public int CurrencyValueOriginal { get; set; }
	}
}
