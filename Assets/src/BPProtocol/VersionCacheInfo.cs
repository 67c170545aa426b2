/*
 * Holds a single int Value and nothing else.
 */
namespace BPProtocol
{
	public class VersionCacheInfo
	{
		public int Value { get; set; }
	}
}
