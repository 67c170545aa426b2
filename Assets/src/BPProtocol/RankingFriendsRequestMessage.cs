/*
 * Request for an int Stage along with a FriendList of strings; MessageType is
 * kRankingFriendsRequestMessage (wire number 57) and Encode serializes the instance.
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class RankingFriendsRequestMessage : IEncodable, IMessage
	{
		public int Stage { get; set; }
		public List<string> FriendList { get; set; }

		public MessageType MessageType { get { return MessageType.kRankingFriendsRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
