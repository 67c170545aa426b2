using UnityEngine;

/// <summary>
/// A screen that UIManager creates from its prefab, initializes once, then opens and closes.
/// </summary>
public abstract class UIBase : MonoBehaviour, IUI
{
	public abstract void Initialize();

	public abstract void Dispose();

	public abstract UIType GetUIType();

	public virtual void Open()
	{
		gameObject.SetActive(true);
	}

	public virtual void Close()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows the screen in the given mode without opening it through UIManager.
	/// </summary>
	public virtual void Display(int type = 0)
	{
		gameObject.SetActive(true);
	}

	/// <summary>
	/// The back key closes the screen; returns true when the press was handled.
	/// </summary>
	public virtual bool OnBackPressed()
	{
		Close();
		return true;
	}
}
