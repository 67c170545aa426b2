/*
 * A request with a gacha type, a StockId, and three flags for coupon, discount and ad use, typed
 * kCharacterGachaBuyRequest; Encode serializes it via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class CharacterGachaBuyRequest : IEncodable, IMessage
	{
		public CharacterGachaType GachaType { get; set; }
		public int StockId { get; set; }
		public bool IsCoupon { get; set; }
		public bool isDiscount { get; set; }
		public bool IsAD { get; set; }

		public MessageType MessageType { get { return MessageType.kCharacterGachaBuyRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
