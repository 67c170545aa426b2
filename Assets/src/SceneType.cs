/// <summary>
/// The game's scenes; ResourceManager keys the resources it loaded by this value.
/// </summary>
public enum SceneType
{
	kLogo,
	kLogin,
	kMain,
	kGame,
	kEventStage,
	kCharacter,
	kUserHome,
	kWeelkyRank,
}
