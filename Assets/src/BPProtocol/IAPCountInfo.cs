/*
 * A per-IAP counter holding an IapID, a count, and the time of the last check.
 */
using System;

namespace BPProtocol
{
	public class IAPCountInfo
	{
		public int IapID { get; set; }
		public int Count { get; set; }
		public DateTime LastCheck { get; set; }
	}
}
