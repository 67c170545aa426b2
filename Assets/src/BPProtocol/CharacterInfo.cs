/*
 * A character record pairing an integer DataID with a string UID.
 */
namespace BPProtocol
{
	public class CharacterInfo
	{
		public int DataID { get; set; }
		public string UID { get; set; }
	}
}
