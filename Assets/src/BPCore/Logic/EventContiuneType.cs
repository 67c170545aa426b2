namespace BPCore.Logic
{
	//! Whether a failed event stage may be continued; when not, event progress restarts.
	public enum EventContiuneType
	{
		kAllowContinue = 0,
		kNotAllowContinue = 1,
	}
}
