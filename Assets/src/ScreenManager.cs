using PelbeLor.Library;

/// <summary>
/// Created at boot with the other managers; it keeps whether the screen orientation is checked.
/// </summary>
public class ScreenManager : TMonoSingleton<ScreenManager>
{
	private bool m_checkOrientation = false;

	public void setCheckOrientation(bool check)
	{
		m_checkOrientation = check;
	}
}
