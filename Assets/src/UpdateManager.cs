using PelbeLor.Library;

/// <summary>
/// Created at boot with the other managers; the game asks nothing of it yet.
/// </summary>
public class UpdateManager : TMonoSingleton<UpdateManager>
{
}
