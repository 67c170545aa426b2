/// <summary>
/// What every screen offers to the code that holds it through UIManager.
/// </summary>
public interface IUI
{
	void Initialize();
	void Dispose();
	void Open();
	void Close();
	UIType GetUIType();
}
