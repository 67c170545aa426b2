using System.IO;
using ProtoBuf.Meta;

namespace BPProtocol.Utility
{
	/// <summary>
	/// Encodes and decodes protocol objects with the model set by SetSerializer (NetworkManager sets
	/// the PrecompiledSerializer when it starts; nothing is encoded before that).
	/// </summary>
	public static class ProtobufUtility
	{
		static TypeModel m_serializer;

		public static void SetSerializer(TypeModel serializer)
		{
			m_serializer = serializer;
		}

		public static byte[] Serialize(object instance)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				m_serializer.Serialize(stream, instance);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Empty bytes give a new default instance, as a message with no fields set is empty on the wire.
		/// </summary>
		public static T Deserialize<T>(byte[] data)
		{
			using (MemoryStream stream = new MemoryStream(data))
			{
				return (T)m_serializer.Deserialize(stream, null, typeof(T));
			}
		}
	}
}
