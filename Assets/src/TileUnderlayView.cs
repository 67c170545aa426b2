using UnityEngine;

/// <summary>
/// The view of a floor piece: a conveyor belt piece plays its move forward or back, and a belt
/// portal shows a stand-in of the tile that leaves or arrives through it.
/// </summary>
public class TileUnderlayView : MonoBehaviour
{
	public Animator m_animator;
	public SpriteRenderer m_fakeNextSpriteRenderer;
	public SpriteRenderer m_fakeCurrentSpriteRenderer;

	/// <summary>
	/// next: the tile going into the portal; current: the tile coming out of it (null for none).
	/// </summary>
	public void SetFakeSprite(Sprite next, Sprite current)
	{
		m_fakeNextSpriteRenderer.sprite = next;
		m_fakeCurrentSpriteRenderer.sprite = current;
	}

	public void Action()
	{
		m_animator.Play(AnimatorHash.Action);
	}

	public void ActionReverse()
	{
		m_animator.Play("ActionReverse");
	}
}
