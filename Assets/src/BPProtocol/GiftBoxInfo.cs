/*
 * A gift box record holding two stage numbers and an expiry time.
 */
using System;

namespace BPProtocol
{
	public class GiftBoxInfo
	{
		public int GiftBoxStage { get; set; }
		public int KeyStage { get; set; }
		public DateTime ExpiredTime { get; set; }
	}
}
