using System;

namespace BPProtocol
{
	/// <summary>
	/// A friend as cached on the device (encoded into the client cache) with the time it was cached.
	/// </summary>
	public class FriendCachingInfo : IEncodable
	{
		public FriendInfo FriendInfo { get; set; }
		public DateTime CachingTime { get; set; }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
