/*
 * Shows the current stage's clear conditions as one line of text when the popup opens, plays the
 * open animation, and starts a coroutine that calls Close after two seconds; Close passes the
 * animator to ClosePopUp, which plays the close animation and then hides the popup.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The stage's goals, shown when its play starts; the popup closes itself after a moment.
/// </summary>
public class UIStartGoalPopUp : UIPopupBase
{
	private const float m_kShowTime = 2.0f;

	// Each goal, as "kind colour: count".
	[SerializeField]
	private TextMeshProUGUI m_textGoals;

	/// <summary>
	/// Set in Initialize; while it is null, opening and closing skip the animation but the popup
	/// still hides.
	/// </summary>
	private Animator m_animator;

	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kStartGoalPopUp;
	}

	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

		List<string> goals = new List<string>();
		foreach (KeyValuePair<int, int> goal in GameManager.Instance.CurrentStage.ClearCondition.m_clearConditionDictionary)
		{
			goals.Add(string.Format("{0} {1}: {2}", ClearCondition.GetKind(goal.Key), ClearCondition.GetColorInfo(goal.Key), goal.Value));
		}
		// A stage with no conditions leaves the text empty.
		m_textGoals.text = string.Join(", ", goals);
		StartCoroutine(closeLater());
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
	}

	private IEnumerator closeLater()
	{
		yield return Yielders.WaitForSeconds(m_kShowTime);
		Close();
	}
}
