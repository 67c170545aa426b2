/*
 * A plain pair of an int ItemID and an int Count.
 */
namespace BPProtocol
{
	public class ItemInfo
	{
		public int ItemID { get; set; }
		public int Count { get; set; }
	}
}
