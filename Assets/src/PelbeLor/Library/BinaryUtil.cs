using System.Text;
using System.Text.Json;

namespace PelbeLor.Library
{
	/// <summary>
	/// Turns a value into bytes and back, for data kept in PlayerPrefs as Base64 text.
	/// </summary>
	public static class BinaryUtil<T>
	{
		private static readonly JsonSerializerOptions m_options = new JsonSerializerOptions { IncludeFields = true };

		public static byte[] Serialize(T value)
		{
			return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value, m_options));
		}

		public static T Deserialize(byte[] bytes)
		{
			return JsonSerializer.Deserialize<T>(Encoding.UTF8.GetString(bytes), m_options);
		}
	}
}
