using PelbeLor.Library;

/// <summary>
/// Created at boot with the other managers; the texts come from StringBagStorage, and nothing
/// asks this manager for anything yet.
/// </summary>
public class LocalizationManager : TMonoSingleton<LocalizationManager>
{
}
