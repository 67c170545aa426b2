/*
 * Shows the end-of-stage result popup for a cleared or failed stage. Initialize must run first,
 * because it finds the goal slots, stars, score labels and character pivot by their child paths.
 * Open plays the open animation and may open a rank panel or a reward panel beside it. It then
 * calls setResultInfo, which spawns the current character and fills the goal icons. On a clear it
 * records progress in ClientDataManager, picks the clear variant and cash chest state, and starts
 * the setStarRate coroutine; on a fail it shows the fail set. CloseReusltPopUp sends the player to
 * the ranking-up UI, a scene, or the stage editor.
 */
using BPCore;
using BPCore.Logic;
using BPProtocol;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIResultPopUp : UIPopupBase
{
	/// <summary>
	/// Receives the bare stage number in setInfoStage; on a clear, setResultInfo then replaces it
	/// with the formatted clear title.
	/// </summary>
	[SerializeField]
	private TextMeshProUGUI m_textStageLevelForClear;

	[SerializeField]
	private TextMeshProUGUI m_textStageLevelForFail;

	/// <summary>
	/// Up to four goal slots, taken from FailSet/ResultGoal/Grid/Item0..3; m_textGoalText,
	/// m_imageGoalClear and m_imageGoalFail hold the matching Text, Clear and Fail children at the
	/// same index.
	/// </summary>
	private Image[] m_imageGoalItems;

	private GameObject[] m_imageGoalClear;

	private GameObject[] m_imageGoalFail;

	private TextMeshProUGUI[] m_textGoalText;

	private GameObject m_clearSet;

	private GameObject m_failSet;

	private Animator m_animator;

	private TextMeshProUGUI m_textScore;

	private TextMeshProUGUI m_textBonus;

	/// <summary>
	/// Holds the three stars under ClearSet/Stars; their shared parent is hidden for event stages.
	/// </summary>
	private GameObject[] m_clearStars;

	private Transform m_characterPivot;

	/// <summary>
	/// A fresh character instance is created on every setResultInfo call; aniEventDisableObject
	/// destroys it, so instances do not pile up under the pivot when the popup is opened again.
	/// </summary>
	private GameObject m_currentCharacterGo;

	[SerializeField]
	private GameObject m_buttonCancel;

	[SerializeField]
	private GameObject m_normalClearSet;

	[SerializeField]
	private GameObject m_bonusClearSet;

	[SerializeField]
	private GameObject m_eventClearSet;

	[SerializeField]
	private GameObject m_weekendClearSet;

	[SerializeField]
	private GameObject m_tryAgainButtonGo;

	[SerializeField]
	private GameObject m_ShareButtonGo;

	[SerializeField]
	private GameObject m_normalClearCharacterShadow;

	[SerializeField]
	private GameObject m_bonusClearCharacterShadow;

	[SerializeField]
	private GameObject m_eventClearCharacterShadow;

	/// <summary>
	/// Indexed by star count: the entries from PreStarRate up to CurrentStarRate mark the stars
	/// earned in this play.
	/// </summary>
	[SerializeField]
	private GameObject[] m_cashChestStars;

	[SerializeField]
	private GameObject m_fullCashChestGo;

	[SerializeField]
	private GameObject m_closeCashChestGo;

	[SerializeField]
	private GameObject m_getCashChestGo;

	[SerializeField]
	private TextMeshProUGUI m_textCashChestPlusValue;

	/// <summary>
	/// Destroys the character spawned by setResultInfo before the base disable handling runs.
	/// </summary>
	public override void aniEventDisableObject()
	{
		Object.Destroy(m_currentCharacterGo);
		base.aniEventDisableObject();
	}

	public override void Close()
	{
		ClosePopUp(m_animator);
	}

	/// <summary>
	/// The result is built from GameManager.CurrentStage.Number, while the reward panel uses
	/// StageManager.CurrentStageNum.
	/// </summary>
	public override void Open()
	{
		base.Open();
		OpenAnimationPopup(m_animator, m_kPlayPopupHashID);

		TMonoSingleton<UIManager>.Instance.TouchEnable();

		// The rank panel opens only for main stages, and only when no StageEditorManager instance
		// exists.
		if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kMain)
		{
			if (TMonoSingleton<StageEditorManager>.Instance == null)
			{
				UIRank uiRank = (UIRank)TMonoSingleton<UIManager>.Instance.Open(UIType.kRank);
				if (uiRank != null)
				{
					uiRank.SetCurrentStage();
				}
			}
		}
		else if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kBonus || TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kWeekend)
		{
			UIReward uiReward = (UIReward)TMonoSingleton<UIManager>.Instance.Open(UIType.kReward);
			if (uiReward != null)
			{
				uiReward.setRewardInfo(TMonoSingleton<StageManager>.Instance.CurrentStageNum, TMonoSingleton<StageManager>.Instance.CurrentStageType);
			}
		}

		setResultInfo(TMonoSingleton<GameManager>.Instance.CurrentStage.Number, TMonoSingleton<StageManager>.Instance.CurrentStageType);
	}

	/// <summary>
	/// Every lookup uses a hard-coded child path, so renaming the prefab hierarchy makes Find
	/// return null here. The array sizes of 4 and 3 must match the fixed loops in setResultInfo and
	/// setStarRate.
	/// </summary>
	public override void Initialize()
	{
		m_animator = GetComponent<Animator>();
		m_imageGoalItems = new Image[4];
		m_imageGoalClear = new GameObject[4];
		m_imageGoalFail = new GameObject[4];
		m_textGoalText = new TextMeshProUGUI[4];
		m_clearStars = new GameObject[3];
		m_clearSet = base.transform.Find("ClearSet").gameObject;
		m_failSet = base.transform.Find("FailSet").gameObject;

		for (int i = 0; i < 4; i++)
		{
			m_imageGoalItems[i] = base.transform.Find("FailSet/ResultGoal/Grid/Item" + i).GetComponent<Image>();
			m_textGoalText[i] = m_imageGoalItems[i].transform.Find("Text").GetComponent<TextMeshProUGUI>();
			m_imageGoalClear[i] = m_imageGoalItems[i].transform.Find("Clear").gameObject;
			m_imageGoalFail[i] = m_imageGoalItems[i].transform.Find("Fail").gameObject;
		}
		for (int j = 0; j < 3; j++)
		{
			m_clearStars[j] = m_clearSet.transform.Find(string.Format("Stars/Star{0}", j)).gameObject;
		}
		m_characterPivot = base.transform.Find("CharacterPivot");
		m_textScore = base.transform.Find("ClearSet/ScoreLayout/TextScore").GetComponent<TextMeshProUGUI>();
		m_textBonus = base.transform.Find("ClearSet/ScoreLayout/BonusTextLayout/TextBonus").GetComponent<TextMeshProUGUI>();
	}

	/// <summary>
	/// Consumes the back press only while the popup is active, and routes it through the same close
	/// logic as the Next and Close buttons.
	/// </summary>
	public override bool OnBackPressed()
	{
		if (base.gameObject.activeSelf)
		{
			CloseReusltPopUp();
			return true;
		}
		return false;
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kPopUpResult;
	}

	private void setInfoStage(int stageNum, PlayType pType)
	{
		m_textStageLevelForClear.text = string.Format("{0}", stageNum);
		m_textStageLevelForFail.text = string.Format("{0}", stageNum);
	}

	private void setResultInfo(int stageNum, PlayType pType)
	{
		setInfoStage(stageNum, pType);

		// All three cash chest variants start hidden, so at most the one chosen in the clear
		// branch is shown.
		m_closeCashChestGo.SetActive(false);
		m_fullCashChestGo.SetActive(false);
		m_getCashChestGo.SetActive(false);

		m_currentCharacterGo = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(ClientDataManager.Instance.CurrentCharacter.m_id);
		// Passing false keeps the prefab's local position, rotation and scale, so it sits relative
		// to the pivot.
		m_currentCharacterGo.transform.SetParent(this.m_characterPivot, false);
		CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(ClientDataManager.Instance.CurrentCharacter.m_id);
		if (characterData != null)
		{
			SetShadow(characterData.type);
			// EX characters are scaled 1.5 in x and y, and others are reset to one. The scale and
			// shadows change only when character data is found.
			if (characterData.type == (int)BPCore.Data.CharacterType.EX)
			{
				m_currentCharacterGo.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			}
			else
			{
				m_currentCharacterGo.transform.localScale = Vector3.one;
			}
		}

		// Puts the character on the OverCharacterUI sorting layer.
		BPUtillity.SetSortingLayer(m_currentCharacterGo, SortingLayer.NameToID("OverCharacterUI"));
		Animator characterAnimator = m_currentCharacterGo.GetComponentInChildren<Animator>();
		// Hides all four slots and their marks first, so slots filled on an earlier opening do not
		// stay visible.
		for (int i = 0; i < 4; i++)
		{
			m_imageGoalItems[i].gameObject.SetActive(false);
			m_imageGoalClear[i].gameObject.SetActive(false);
			m_imageGoalFail[i].gameObject.SetActive(false);
		}

		// The stage spec's dictionary guards the loop, but the entries shown come from the clear
		// condition checker. A value of 0 shows the Clear mark and anything else the Fail mark.
		// Example: {5:0, 7:3} gives slot 0 cleared, slot 1 failed, and slots 2 and 3 hidden.
		if (TMonoSingleton<StageManager>.Instance.GetStageSpec(stageNum).ClearCondition.m_clearConditionDictionary != null)
		{
			int goalIndex = 0;
			foreach (KeyValuePair<int, int> clearCondition in TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary)
			{
				m_imageGoalItems[goalIndex].sprite = TMonoSingleton<SpriteManager>.Instance.GetClearTileSprite(clearCondition.Key);
				m_imageGoalItems[goalIndex].gameObject.SetActive(true);

				if (clearCondition.Value == 0)
				{
					m_imageGoalFail[goalIndex].gameObject.SetActive(false);
					m_imageGoalClear[goalIndex].SetActive(true);
				}
				else
				{
					m_imageGoalFail[goalIndex].gameObject.SetActive(true);
					m_imageGoalClear[goalIndex].SetActive(false);
				}

				goalIndex++;
			}
		}

		if (TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.IsCleared())
		{
			// Progress is written only when no stage editor is present.
			if (TMonoSingleton<StageEditorManager>.Instance == null)
			{
				// Main progress moves only when the cleared stage is the current frontier;
				// replaying an older stage changes nothing. Example: MaxPlayAbleStage 12 and stage
				// 12 cleared gives CheckBeatLevel on the old LastClearedStage, then max 13 and
				// last cleared 12.
				if (pType == PlayType.kMain && TMonoSingleton<StageManager>.Instance.CurrentStageNum == ClientDataManager.Instance.MaxPlayAbleStage)
				{
					ClientDataManager.Instance.CheckBeatLevel(ClientDataManager.Instance.LastClearedStage);
					ClientDataManager.Instance.MaxPlayAbleStage = TMonoSingleton<StageManager>.Instance.CurrentStageNum + 1;
					ClientDataManager.Instance.LastClearedStage = TMonoSingleton<StageManager>.Instance.CurrentStageNum;
				}

				if (pType == PlayType.kEvent)
				{
					ClientDataManager.Instance.IsMaxEventStageCleared = false;
					// The event index is zero-based, so 1 is added. Example: LastClearedEventStage
					// 3 and index 3 gives 4 > 3, which stores 4 and raises the flag. Otherwise the
					// flag stays false.
					int eventStageNum = TMonoSingleton<EventStageManager>.Instance.GetEventStageIndex(stageNum) + 1;
					if (eventStageNum > ClientDataManager.Instance.LastClearedEventStage)
					{
						ClientDataManager.Instance.LastClearedEventStage = eventStageNum;
						ClientDataManager.Instance.IsMaxEventStageCleared = true;
					}

					m_tryAgainButtonGo.SetActive(false);
					m_ShareButtonGo.SetActive(false);
				}
			}

			if (null != characterAnimator)
			{
				characterAnimator.Play(AnimatorHash.HappyLoop);
			}

			m_clearSet.SetActive(true);
			// Main and new-stage-system stages share the normal clear set; each of the other three
			// types has its own set.
			m_normalClearSet.SetActive(pType == PlayType.kMain || pType == PlayType.kNewStageSystem);
			m_bonusClearSet.SetActive(pType == PlayType.kBonus);
			m_eventClearSet.SetActive(pType == PlayType.kEvent);
			m_weekendClearSet.SetActive(pType == PlayType.kWeekend);
			m_clearStars[0].transform.parent.gameObject.SetActive(pType != PlayType.kEvent);
			m_failSet.SetActive(false);

			// Event and new-stage-system stages show their 1-based position in their own lists,
			// not the raw stage number.
			int displayStageNum = stageNum;
			if (pType == PlayType.kEvent)
			{
				displayStageNum = TMonoSingleton<EventStageManager>.Instance.GetEventStageIndex(stageNum) + 1;
			}
			else if (pType == PlayType.kNewStageSystem)
			{
				displayStageNum = TMonoSingleton<WeeklyRankManager>.Instance.GetStageIndex(stageNum) + 1;
			}

			// The play type string is a format string that receives the display number. It is then
			// placed into the clear title format together with the localized clear word.
			string stageTitle = string.Format(TMonoSingleton<StageManager>.Instance.GetPlayTypeString(pType), displayStageNum);

			m_textStageLevelForClear.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.result.cleartitle"), stageTitle, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.clear"));
			
			// Only main stages show the cash chest. A chest at or above CashChestMaxCash shows
			// full. An unchanged chest shows closed, if UserManager allows it. A grown chest shows
			// the gain and the stars earned this play, then animates. Example: 20→25 with stars
			// 1→3 gives "+5" and stars 1 and 2.
			bool playCashChest = false;
			if (pType == PlayType.kMain)
			{
				if (ClientDataManager.Instance.PreCashChest >= TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash)
				{
					m_fullCashChestGo.SetActive(true);
				}
				else if (ClientDataManager.Instance.PreCashChest == ClientDataManager.Instance.CashChest)
				{
					if (TMonoSingleton<UserManager>.Instance.IsShowCashChest())
					{
						m_closeCashChestGo.SetActive(true);
					}
				}
				else
				{
					for (int k = 0; k < m_cashChestStars.Length; k++)
					{
						m_cashChestStars[k].SetActive(false);
					}
					m_textCashChestPlusValue.text = string.Format("+{0}", ClientDataManager.Instance.CashChest - ClientDataManager.Instance.PreCashChest);
					for (int l = ClientDataManager.Instance.PreStarRate; l < TMonoSingleton<GameManager>.Instance.CurrentStarRate; l++)
					{
						m_cashChestStars[l].SetActive(true);
					}

					m_closeCashChestGo.SetActive(true);
					playCashChest = true;
				}
			}

			// The flag lets the coroutine swap the closed chest for the opened one only after all
			// the stars are revealed.
			StartCoroutine(setStarRate(playCashChest));
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SFXResultSuccess, false);
		}
		else
		{
			if (null != characterAnimator)
			{
				characterAnimator.Play("Cry");
			}

			// On a failed event stage the record flag is cleared. In maps of type
			// kNotAllowContinue, LastClearedEventStage also returns to 0.
			if (pType == PlayType.kEvent)
			{
				ClientDataManager.Instance.IsMaxEventStageCleared = false;
				if (TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData != null && TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData.eventType == EventContiuneType.kNotAllowContinue)
				{
					ClientDataManager.Instance.LastClearedEventStage = 0;
				}
			}

			m_clearSet.SetActive(false);
			m_failSet.SetActive(true);
			// The fail view writes the score at once; on a clear, setStarRate writes it.
			m_textScore.text = string.Format("{0:N0}", TMonoSingleton<GameManager>.Instance.CurrentScore);
			m_textStageLevelForFail.text = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("game.ui.result.failtitle"), TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.fail"));
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelFailurePopup, false);
			TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.SFXResultFail, false);
		}

		// Shows the character bonus score and rate when the rate is positive. Example: 1200 and 10
		// give "1,200(+10%)" in a culture that uses commas. Otherwise, or with no current
		// character, it shows the "none" string.
		if (ClientDataManager.Instance.CurrentCharacter != null)
		{
			if (TMonoSingleton<GameManager>.Instance.m_currentStageBonusRate > 0)
			{
				m_textBonus.text = string.Format("{0:N0}(+{1}%)", TMonoSingleton<GameManager>.Instance.m_currentStageBonusScore, TMonoSingleton<GameManager>.Instance.m_currentStageBonusRate);
			}
			else
			{
				m_textBonus.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.characterbonus.none");
			}
		}
		else
		{
			m_textBonus.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.characterbonus.none");
		}
	}

	/// <summary>
	/// Hides all stars, writes the score, and waits 0.5 s. For each earned star it shows the star,
	/// waits 0.3 s, then plays that position's sound. Example: rate 2 shows stars 0 and 1 over
	/// about 1.1 s.
	/// </summary>
	private IEnumerator setStarRate(bool playCashChest = false)
	{
		for (int i = 0; i < 3; i++)
		{
			m_clearStars[i].SetActive(false);
		}
		m_textScore.text = string.Format("{0:N0}", TMonoSingleton<GameManager>.Instance.CurrentScore);

		yield return Yielders.WaitForSeconds(0.5f);

		for (int j = 0; j < TMonoSingleton<GameManager>.Instance.CurrentStarRate; j++)
		{
			m_clearStars[j].SetActive(true);
			yield return Yielders.WaitForSeconds(0.3f);
			if (j == 0)
			{
				TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelClearPopupStar1, false);
			}
			else if (j == 1)
			{
				TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelClearPopupStar2, false);
			}
			else if (j == 2)
			{
				TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UILevelClearPopupStar3, false);
			}
		}

		if (playCashChest)
		{
			m_closeCashChestGo.SetActive(false);
			m_getCashChestGo.SetActive(true);
		}
	}

	public void OnClickNext()
	{
		CloseReusltPopUp();
	}

	/// <summary>
	/// Shares through the SNS manager when logged in. Otherwise it uses the NativeShare component
	/// on the scene object named "NativeShare", and skips sharing if that object is not found. The
	/// message takes the score text already formatted on screen.
	/// </summary>
	public void OnClickShare()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, false);
		string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");
		string message = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.result.share"), TMonoSingleton<StageManager>.Instance.CurrentStageNum, m_textScore.text);
		if (TMonoSingleton<SPASSNSManager>.Instance.IsLogin)
		{
			TMonoSingleton<SPASSNSManager>.Instance.FeedShare(title, message, null);
		}
		else
		{
			GameObject nativeShareGo = GameObject.Find("NativeShare");
			if (nativeShareGo != null)
			{
				nativeShareGo.GetComponent<NativeShare>().Share(message, string.Empty, string.Empty, title);
			}
		}
	}

	public void OnClickTryAgain()
	{
		ClosePopUp(m_animator);

		if (null == TMonoSingleton<StageEditorManager>.Instance)
		{
			TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
			return;
		}
		TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
	}

	/// <summary>
	/// Checks EditorStageDataManager rather than StageEditorManager. A clear with a ranking-up or
	/// beat-level result opens the ranking-up UI, closes the game UI and hides this popup; other
	/// clears and all fails change scene by play type. In the editor it clears the popup list and
	/// loads the StageEditor scene.
	/// </summary>
	public void CloseReusltPopUp()
	{
		if (TMonoSingleton<EditorStageDataManager>.Instance == null)
		{
			if (TMonoSingleton<GameManager>.Instance.m_clearConditionChecker.IsCleared())
			{
				Close();

				if (ClientDataManager.Instance.IsRankingUp || ClientDataManager.Instance.IsBeatLevel)
				{
					TMonoSingleton<UIManager>.Instance.Open(UIType.kRankingUp);
					TMonoSingleton<UIManager>.Instance.Close(UIType.kGame);
					base.gameObject.SetActive(false);
				}
				else if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kEvent)
				{
					TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage);
				}
				else if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNewStageSystem)
				{
					TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank);
				}
				else
				{
					TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
				}
			}
			else
			{
				Close();

				if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kEvent)
				{
					TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage);
				}
				else if (TMonoSingleton<StageManager>.Instance.CurrentStageType == PlayType.kNewStageSystem)
				{
					TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank);
				}
				else
				{
					TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
				}
			}
			return;
		}
		TMonoSingleton<UIManager>.Instance.ClearPopUpList();
		Application.LoadLevelAsync("StageEditor");
	}

	private void showStageRanking(List<ScoreInfo> rankList)
	{
	}

	public void OnClickClose()
	{
		CloseReusltPopUp();
	}

	private void EndCloseAni()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// MASTER and GUEST characters get no shadow. All three clear-set shadows toggle together,
	/// whichever set is visible.
	/// </summary>
	private void SetShadow(int characterType)
	{
		if (characterType == (int)BPCore.Data.CharacterType.MASTER || characterType == (int)BPCore.Data.CharacterType.GUEST)
		{
			m_normalClearCharacterShadow.SetActive(false);
			m_bonusClearCharacterShadow.SetActive(false);
			m_eventClearCharacterShadow.SetActive(false);
		}
		else
		{
			m_normalClearCharacterShadow.SetActive(true);
			m_bonusClearCharacterShadow.SetActive(true);
			m_eventClearCharacterShadow.SetActive(true);
		}
	}
}
