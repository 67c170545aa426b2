namespace BPCore.Logic
{
	//! The state of a Balloon; GameManager names the type (an alias) and uses no member yet.
	public enum BalloonState
	{
	}
}
