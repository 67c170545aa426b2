using System;

namespace PelbeLor.Library
{
	/// <summary>
	/// Small conversions shared by the managers.
	/// </summary>
	public static class Utility
	{
		public static string BytesToBase64String(byte[] bytes)
		{
			return Convert.ToBase64String(bytes);
		}

		public static byte[] Base64StringToBytes(string text)
		{
			return Convert.FromBase64String(text);
		}
	}
}
