namespace BPCore.Logic
{
	//! A party balloon on the board; GameManager names the type (an alias) and uses no member yet.
	public class Balloon
	{
	}
}
