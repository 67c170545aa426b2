using UnityEngine;

/// <summary>
/// The fade cover of the weekly ranking scene's change; the network retry message hides it so the
/// message shows.
/// </summary>
public class SceneTransitionFadeInOut : MonoBehaviour
{
}
