/// <summary>
/// How SceneManager covers the screen while it changes scenes.
/// </summary>
public enum SceneTransitionAnimationType
{
	kNone,
	kFadeInOut,
}
