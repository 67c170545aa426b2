using PelbeLor.Library;

/// <summary>
/// The in-game effects' manager; the editor scene creates it with the other managers.
/// </summary>
public class EffectManager : TMonoSingleton<EffectManager>
{
}
