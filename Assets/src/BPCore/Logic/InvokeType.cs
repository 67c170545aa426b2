namespace BPCore.Logic
{
	//! How a skill is set off; picks the skill icon background.
	public enum InvokeType
	{
		none = 0,
	}
}
