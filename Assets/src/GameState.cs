/// <summary>
/// Where GameManager is in a stage's play.
/// </summary>
public enum GameState
{
	// No stage is being played (set before a restart, and by the editor).
	kInvalid = 0,
	// The stage takes moves.
	kPlaying,
	// The stage has ended: every goal met, or no move left.
	kClear,
	kFail,
}
