/*
 * Pairs a DecoID with an integer Index, with no logic of its own.
 */
namespace BPProtocol
{
	public class DecoInfo
	{
		public int DecoID { get; set; }
		public int Index { get; set; }
	}
}
