namespace BPCore.Logic
{
	//! Look of an event map.
	public enum EventMapType
	{
		kGudeTama = 0,
		kChristmas = 1,
	}
}
