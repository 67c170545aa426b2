using System.Collections;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// A popup: it joins UIManager's popup list when it opens, plays its open animation, and leaves
/// the list and hides itself when its close animation ends.
/// </summary>
public abstract class UIPopupBase : UIBase
{
	protected static readonly int m_kPlayPopupHashID = Animator.StringToHash("PlayPopup");
	protected static readonly int m_kClosePopupHashID = Animator.StringToHash("ClosePopup");
	protected static readonly int m_kBackPopupHashID = Animator.StringToHash("BackPopup");

	private Coroutine m_closeAnimationEnd;

	public override void Open()
	{
		base.Open();
		TMonoSingleton<UIManager>.Instance.AddPopupList(this);
	}

	public override void Close()
	{
		ClosePopUp();
	}

	/// <summary>
	/// Plays the open animation; OpenAnimationEnd follows when it has played.
	/// </summary>
	public void OpenAnimationPopup(Animator animator, int stateHash)
	{
		// The open animation replaces a close animation still playing, whose end then never comes.
		if (m_closeAnimationEnd != null)
		{
			StopCoroutine(m_closeAnimationEnd);
			m_closeAnimationEnd = null;
		}
		if (animator != null)
		{
			animator.Play(stateHash);
		}
		StartCoroutine(animationEnd(OpenAnimationEnd));
	}

	public virtual void OpenAnimationEnd()
	{
	}

	/// <summary>
	/// Leaves the popup list and plays the close (or back) animation; the popup hides itself in
	/// aniEventDisableObject once it has played.
	/// </summary>
	public void ClosePopUp(Animator animator = null, bool animatorBack = false, bool isDimmedBackgroundTouchInvalidation = false)
	{
		TMonoSingleton<UIManager>.Instance.RemovePopupList(this);
		if (animator != null)
		{
			animator.Play(animatorBack ? m_kBackPopupHashID : m_kClosePopupHashID);
		}

		if (gameObject.activeInHierarchy)
		{
			// A second close plays the close animation again, which ends once.
			if (m_closeAnimationEnd != null)
			{
				StopCoroutine(m_closeAnimationEnd);
			}
			m_closeAnimationEnd = StartCoroutine(animationEnd(aniEventDisableObject));
		}
		else
		{
			aniEventDisableObject();
		}
	}

	public virtual void aniEventDisableObject()
	{
		gameObject.SetActive(false);
	}

	private IEnumerator animationEnd(System.Action onEnd)
	{
		yield return null;
		onEnd();
	}
}
