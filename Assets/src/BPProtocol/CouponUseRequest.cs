/*
 * A request with no fields, typed kCouponUseRequest; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CouponUseRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kCouponUseRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
