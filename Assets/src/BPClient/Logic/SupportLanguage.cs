namespace BPClient.Logic
{
	//! Languages the text table can be in.
	public enum SupportLanguage
	{
		kEnglish = 0,
		kKorean = 1,
		kJapanese = 2,
	}
}
