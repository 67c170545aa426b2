/*
 * Pairs an int Score with a string UID, nothing more.
 */
namespace BPProtocol
{
	public class ScoreInfo
	{
		public int Score { get; set; }
		public string UID { get; set; }
	}
}
