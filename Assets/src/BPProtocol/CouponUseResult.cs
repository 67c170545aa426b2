/*
 * A result with no fields, typed kCouponUseResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CouponUseResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kCouponUseResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
