/*
 * A per-ad-type record holding a count and the time it was last checked.
 */
using System;

namespace BPProtocol
{
	public class ADRequestInfo
	{
		public ADType ADType { get; set; }
		public int Count { get; set; }
		public DateTime LastCheck { get; set; }
	}
}
