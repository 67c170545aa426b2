/*
 * Drives the pre-stage popup. Open reads StageManager's current stage type and number and fills in
 * the title, background, star rating, clear goals, boost item toggles, character preview and skill
 * icon. For normal, bonus and weekend stages it also opens a rank or reward UI beside the popup.
 * The player can toggle up to three boost items and press play, which sends a stage-enter request
 * with the chosen items and then changes scene or restarts the stage. In the game scene the player
 * can instead watch a rewarded ad for one random booster. Initialize must run before Open, because
 * it fills every lookup array the other methods index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PlayType = BPProtocol.PlayType;

public class UIStagePopUp : UIPopupBase {

	/// <summary>
	/// Background roots, one per stage look; setBG activates exactly one of the four.
	/// </summary>
	[SerializeField]
	private GameObject										m_normalStageBG;

	[SerializeField]
	private GameObject										m_normalStageCharacterShadow;

	/// <summary>
	/// Shadow objects are switched all together by setShadow, by character type rather than by
	/// stage type.
	/// </summary>
	[SerializeField]
	private GameObject										m_bonusStageBG;

	[SerializeField]
	private GameObject										m_bonusStageCharacterShadow;

	[SerializeField]
	private GameObject										m_eventStageBG;
	
	[SerializeField]
	private GameObject										m_eventStageCharacterShadow;

	[SerializeField]
	private GameObject										m_weekendStageBG;
	
	[SerializeField]
	private GameObject										m_weekendStageCharacterShadow;

	[SerializeField]
	private TextMeshProUGUI									m_textStageLevel;

	[SerializeField]
	private Button											m_playButton;

	/// <summary>
	/// Four clear-goal slots, each an icon with a count label; setStageGoal hides them all and
	/// re-enables one slot per clear condition.
	/// </summary>
	private Image[]											m_imageGoalItems;
	private TextMeshProUGUI[]								m_textGoalItems;

	/// <summary>
	/// Three star objects under a shared StarBack parent; setStarRate shows the first N of them,
	/// and setBG hides the parent for event stages.
	/// </summary>
	private GameObject[]									m_starRateObj;

	private Animator										m_animator;

	/// <summary>
	/// The following four arrays are parallel and indexed by boost slot 0..m_kStartItemMax-1. Slot
	/// i maps to the item type i steps past kBoosterItem3StampMissile.
	/// </summary>
	private Toggle[]										m_startItemToggles;
	private GameObject[]									m_disabledStartItem;
	private GameObject[]									m_boostItemBackObj;
	private TextMeshProUGUI[]								m_textStartItemCount;

	/// <summary>
	/// m_currentCharacterGo is created in each Open and destroyed in aniEventDisableObject, so only
	/// one preview instance exists per open/close cycle.
	/// </summary>
	private Transform										m_characterPivot;
	private GameObject										m_currentCharacterGo;

	private GameObject										m_skillBack;
	private Image											m_skillIcon;

	/// <summary>
	/// Lock overlay shown in place of the boost items when a bonus stage's star requirement is not
	/// met; it carries the player's current star tier text.
	/// </summary>
	private GameObject										m_disableBonustPanel;

	private TextMeshProUGUI									m_textCurrentStarValue;

	/// <summary>
	/// Weekend countdown label; it is active only for weekend stages and is grayed out when the
	/// countdown reaches zero.
	/// </summary>
	[SerializeField]
	private TextMeshProUGUI									m_textWeekendRemainTime;
	
	[SerializeField]
	private TextMeshProUGUI									m_textPlay;

	/// <summary>
	/// Applied to the play button image when the weekend time runs out; Open clears it by setting
	/// the material back to null.
	/// </summary>
	[SerializeField]
	private Material										m_grayMaterial;
	
	/// <summary>
	/// Text colour restored on every Open, undoing the gray applied by updateWeekendRemainTime.
	/// </summary>
	[SerializeField]
	private Color											m_playButtonColor;

	[SerializeField]
	private Button 											m_adBoostPlayButton;
	[SerializeField]
	private GameObject 										m_disableAdBoostPlayButton;

	/// <summary>
	/// Number of boost item slots; every per-slot array and loop in this class is sized by it.
	/// </summary>
	private const int										m_kStartItemMax = 3;

	/// <summary>
	/// Called from the close animation; destroys the character preview spawned by Open before the
	/// base class disables the object.
	/// </summary>
	public override void aniEventDisableObject()
	{
		Destroy ( m_currentCharacterGo );
		
		base.aniEventDisableObject ();
	}

	/// <summary>
	/// Resolves child objects by fixed hierarchy paths ("Mission/ItemGrid/Item0..3",
	/// "StarBack/Star0..2", "BoostItem/BoostItem0..2" and so on). A renamed or missing child makes
	/// Find return null, and the chained GetComponent or gameObject access then throws here.
	/// </summary>
	public override void Initialize () 
	{
		m_imageGoalItems = new Image[4];
		m_textGoalItems = new TextMeshProUGUI[4];

		m_startItemToggles = new Toggle[ m_kStartItemMax ];
		m_disabledStartItem = new GameObject[ m_kStartItemMax ];
		m_textStartItemCount = new TextMeshProUGUI[ m_kStartItemMax ];
		m_boostItemBackObj = new GameObject[ m_kStartItemMax ];

		m_characterPivot = transform.Find ( "CharacterPivot" );

		for ( int i = 0; i < 4; ++i )
		{
			m_imageGoalItems[ i ] = transform.Find ( "Mission/ItemGrid/Item" + i ).GetComponent < Image >();
			m_textGoalItems[ i ] = m_imageGoalItems[ i ].transform.Find ( "ItemNum" ).GetComponent < TextMeshProUGUI >();
		}

		m_animator = GetComponent < Animator >();

		m_starRateObj = new GameObject[ 3 ];

		for ( int i = 0; i < 3; ++i )
		{
			m_starRateObj[ i ] = transform.Find ( "StarBack/Star" + i ).gameObject;
		}

		for ( int i = 0; i < m_kStartItemMax; ++i )
		{
			m_startItemToggles[ i ] = transform.Find ( "BoostItem/BoostItem" + i ).GetComponent < Toggle >();

			m_disabledStartItem[ i ] = transform.Find ( "BoostItem/DisabledItem" + i ).gameObject;

			m_textStartItemCount[ i ] = m_startItemToggles[ i ].transform.Find ( "Text" ).GetComponent < TextMeshProUGUI >();

			// Check marks start hidden, and the count labels start visible; setInfoStage and
			// OnClickToggleButton keep the same pairing later.
			m_boostItemBackObj[ i ] = m_startItemToggles[ i ].transform.Find ( "Background/Checkmark" ).gameObject;
			m_boostItemBackObj[ i ].SetActive ( false );
			m_textStartItemCount[ i ].gameObject.SetActive ( true );
		}

		m_disableBonustPanel = transform.Find ( "BonusDisablePanel" ).gameObject;
		m_textCurrentStarValue = m_disableBonustPanel.transform.Find ( "BG/Back/BoardImage/CurrentStarValue" ).GetComponent <TextMeshProUGUI >();

		m_skillBack = transform.Find ( "SkillBack" ).gameObject;
		m_skillIcon = transform.Find ( "SkillBack/SkillImage" ).GetComponent < Image >();
	}

	/// <summary>
	/// Plays the close animation and, only in the main or game scene, closes the companion UI. For
	/// normal stages that is the rank UI; for every other stage type it is the reward UI. It then
	/// schedules a second pass after one second.
	/// </summary>
	public override void Close ()
	{
		ClosePopUp ( m_animator, false, false );
		
		if ( SceneManager.Instance.CurrentScene == SceneType.kMain ||
		     SceneManager.Instance.CurrentScene == SceneType.kGame )
		{
			if ( StageManager.Instance.CurrentStageType == PlayType.kNormal )
			{
				IUI ui = UIManager.Instance.GetUI ( UIType.kRank );

				if ( ui != null )
				{
					ui.Close ();
				}
			}
			else
			{
				if( StageManager.Instance.CurrentStageType == PlayType.kWeekend )
				{
					// The countdown was started by name in setInfoStage, and Unity can stop a
					// coroutine by name only when it was started with that string, so the two
					// names must match.
					StopCoroutine( "updateWeekendRemainTime" );
				}

				IUI ui = UIManager.Instance.GetUI ( UIType.kReward );

				if ( ui != null )
				{
					ui.Close ();
				}
			}

			StartCoroutine ( checkClosePopup () );
		}
	}

	/// <summary>
	/// Repeats Close's companion-UI shutdown one second later. Any rank or reward UI open at that
	/// point is also closed, provided the scene is still main or game.
	/// </summary>
	private IEnumerator  checkClosePopup()
	{
		yield return Yielders.WaitForSeconds ( 1.0f );

		if ( SceneManager.Instance.CurrentScene == SceneType.kMain ||
		     SceneManager.Instance.CurrentScene == SceneType.kGame )
		{
			if ( StageManager.Instance.CurrentStageType == PlayType.kNormal )
			{
				IUI ui = UIManager.Instance.GetUI ( UIType.kRank );

				if ( ui != null )
				{
					ui.Close ();
				}
			} 
			else
			{
				IUI ui = UIManager.Instance.GetUI ( UIType.kReward );
				
				if ( ui != null )
				{
					ui.Close ();
				}
			}
		}
	}

	/// <summary>
	/// Returns at once if the popup is already active, so a second call neither re-runs setup nor
	/// spawns a second character preview.
	/// </summary>
	public override void Open () 
	{
		if ( gameObject.activeSelf )
		{ 
			return;
		}

		base.Open ();

		OpenAnimationPopup ( m_animator, m_kPlayPopupHashID );

		// These resets undo the disabled, gray state that updateWeekendRemainTime leaves behind
		// when a weekend countdown expires during an earlier open.
		m_textPlay.color = m_playButtonColor;
		m_textWeekendRemainTime.color = m_playButtonColor;

		m_playButton.image.material = null;

		m_playButton.interactable = true;
		m_adBoostPlayButton.interactable = true;

		// The stage info is filled before the object is activated; setInfoStage may start the
		// weekend coroutine.
		setInfoStage ( StageManager.Instance.CurrentStageType, StageManager.Instance.CurrentStageNum );

		gameObject.SetActive ( true );

		// The character prefab is parented with worldPositionStays false, so it takes the pivot's
		// local space. Its sorting layer is then raised so it draws above the popup UI.
		m_currentCharacterGo = SpriteManager.Instance.GetCharacterPrefab ( ClientDataManager.Instance.CurrentCharacter.m_id );
		m_currentCharacterGo.transform.SetParent( m_characterPivot, false );

		BPUtillity.SetSortingLayer ( m_currentCharacterGo, SortingLayer.NameToID ( "OverCharacterUI" ) );
		Character currentCharacter = ClientDataManager.Instance.GetCurrentCharacter();
		BPCore.Logic.CharacterData characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData( currentCharacter.m_id );

		SkillData skillData = LogicDataManager.Instance.SkillDataStorage.GetSkillData( characterData );

		// The skill badge is hidden when the character has no skill data; otherwise its icon comes
		// from the skill's sprite key.
		if( skillData == null )
		{
			m_skillBack.SetActive( false );
		}
		else
		{
			m_skillBack.SetActive( true );
			m_skillIcon.sprite = SpriteManager.Instance.GetSkillSprite( skillData.skillIcon );	
		}

		// Normal stages get a rank UI pointed at the current stage. Bonus and weekend stages get a
		// reward UI for the current stage number and type. Event and weekly rank stages open
		// neither.
		if ( StageManager.Instance.CurrentStageType == PlayType.kNormal )
		{
			UIRank uiRank = ( UIRank ) UIManager.Instance.Open ( UIType.kRank, 0f );

			if ( uiRank != null )
			{
				uiRank.SetCurrentStage ();
			}
		} 
		else if( StageManager.Instance.CurrentStageType == PlayType.kBonus ||
		     StageManager.Instance.CurrentStageType == PlayType.kWeekend )
		{
			UIReward uiReward = ( UIReward ) UIManager.Instance.Open ( UIType.kReward, 0f );

			if ( uiReward != null )
			{
				uiReward.setRewardInfo ( StageManager.Instance.CurrentStageNum, StageManager.Instance.CurrentStageType );
			}
		}

		setShadow ( characterData.type );

		// set scale size(extra big size characters : Frosty)
		if( characterData.type == (int)BPCore.Data.CharacterType.EX )
		{
			// EX-type characters are scaled to 1.5 on x and y; every other type resets to 1. The
			// reset matters because the same fields are written on every open.
			m_currentCharacterGo.transform.localScale = new Vector3 ( 1.5f, 1.5f, 1f );
		}
		else
		{
			m_currentCharacterGo.transform.localScale = Vector3.one;
		}

		// Runs last, after setInfoStage has cleared all toggles, so the ad boost button's state
		// reflects the cleared selection.
		SetPlayButtons();
	}

	/// <summary>
	/// The tutorial is shown only when all of these hold: the scene is main, the stage is a normal
	/// stage, the stage is the player's highest playable one, and the tutorial manager has a
	/// tutorial for it at the after-stage-popup check.
	/// </summary>
	public override void OpenAnimationEnd()
	{
		base.OpenAnimationEnd ();

		if ( SceneManager.Instance.CurrentScene == SceneType.kMain &&
		     StageManager.Instance.CurrentStageNum == ClientDataManager.Instance.MaxPlayAbleStage &&
		     StageManager.Instance.CurrentStageType == PlayType.kNormal &&
		     TutorialMananger.Instance.CheckTutorial ( StageManager.Instance.CurrentStageNum, Tutorial.CheckType.kAfterStagePopup ) )
		{
			TutorialMananger.Instance.ShowTutorial ( false );
		}
	}

	public override void Dispose () 
	{

	}
	
	public override UIType GetUIType () 
	{
		return UIType.kStagePopup;
	}

	/// <summary>
	/// Returns true when the back press was consumed, which is the case only while the popup is
	/// active; it then behaves like the close button.
	/// </summary>
	public override bool OnBackPressed () 
	{
		if ( gameObject.activeSelf )
		{
			OnClickClose ();
			return true;
		}

		return false;
	}

	/// <summary>
	/// The play-type string is used as a format whose {0} receives the stage number. Event and
	/// weekly rank stages then overwrite the title with a 1-based index, and weekend stages with a
	/// fixed localized string.
	/// </summary>
	private void setInfoStage( PlayType stageType, int stageNum )
	{	
		string stageName = StageManager.Instance.GetPlayTypeString ( stageType );;

		m_textStageLevel.text = string.Format ( stageName, stageNum );

		// Clears every boost selection from the previous open, so the item list always starts
		// empty.
		for ( int i = 0; i < m_kStartItemMax; ++i )
		{
			m_startItemToggles[i].isOn = false;
			m_textStartItemCount[ i ].gameObject.SetActive ( true );
			m_boostItemBackObj[ i ].SetActive ( false );
		}
		// The boost item panel is shown and the bonus lock panel hidden before setBG runs, because
		// setBG may reverse both for a locked bonus stage. Running them in the other order would
		// undo the lock.
		m_startItemToggles[0].transform.parent.gameObject.SetActive ( true );
		m_disableBonustPanel.SetActive ( false );

		setBG ( stageType );

		if ( stageType == PlayType.kEvent )
		{
			// The manager's index is shifted by one, so a returned 0 is displayed as stage 1.
			int index = EventStageManager.Instance.GetEventStageIndex( stageNum ) + 1;
			m_textStageLevel.text = string.Format( stageName, index );
		}
		else if( stageType == PlayType.kWeeklyRank )
		{
			int index = WeeklyRankManager.Instance.GetStageIndex ( stageNum ) + 1;
			m_textStageLevel.text = string.Format ( stageName, index );

			// Event stages skip setStarRate, since setBG hides the star row for them.
			setStarRate ( stageType, stageNum );
		}
		else if( stageType == PlayType.kWeekend )
		{
			m_textStageLevel.text = LogicDataManager.Instance.StringBagStorage.GetString( "main.ui.weekendstage" );

			StartCoroutine( "updateWeekendRemainTime" );

			setStarRate ( stageType, stageNum );
		}
		else
		{
			setStarRate ( stageType, stageNum );
		}

		setStageGoal ( stageType, stageNum );
		setItemValues ();
		setItemOnOff ();
	}

	/// <summary>
	/// Counts down from the gap between the weekend map's end time and the server-based UTC time.
	/// The seconds are truncated to int, and each one-second tick first decrements and then shows
	/// HH:MM:SS. For example, a gap of 3725.9 s becomes 3725, and the first tick shows 3724 as
	/// 01:02:04. Hours are taken modulo 100 to stay two digits. A gap of zero or less skips the
	/// loop and goes straight to the expired state.
	/// </summary>
	private IEnumerator updateWeekendRemainTime()
	{
		System.TimeSpan remainTime = WeekendStageManager.Instance.WeekendMapData.endTime - BPCore.Data.TimeUtility.ServerBaseUtcNow;

		int totalSeconds = ( int ) remainTime.TotalSeconds;

		while( totalSeconds > 0 )
		{
			totalSeconds--;

			m_textWeekendRemainTime.text = string.Format( "{0:D2}:{1:D2}:{2:D2}" , ( ( totalSeconds / ( 60 * 60 ) ) % 100), ( ( totalSeconds / 60 ) % 60), ( totalSeconds % 60) );
			yield return Yielders.WaitForSeconds ( 1.0f );
		}

		m_textWeekendRemainTime.text = "00:00:00";

		m_playButton.interactable = false;
		m_playButton.image.material = m_grayMaterial;

		m_textWeekendRemainTime.color = Color.gray;
		m_textPlay.color = Color.gray;

		if( m_adBoostPlayButton.gameObject.activeSelf )
		{
			m_adBoostPlayButton.gameObject.SetActive( false );
			m_disableAdBoostPlayButton.SetActive( true );
		}

		if( SceneManager.Instance.CurrentScene == SceneType.kMain )
		{
			UIMainState uiMainState = ( UIMainState ) UIManager.Instance.GetUI( UIType.kMainState );
			
			if( uiMainState != null )
			{
				uiMainState.DiableWeekendStageIcon();
			}
		}
	}

	/// <summary>
	/// Activates the background that matches the stage type; any type other than bonus, event or
	/// weekend uses the normal background. Bonus stages also decide whether the boost items are
	/// available.
	/// </summary>
	private void setBG( PlayType stageType )
	{
		if ( stageType == PlayType.kBonus )
		{
			m_bonusStageBG.SetActive ( true );
			m_normalStageBG.SetActive ( false );
			m_eventStageBG.SetActive ( false );
			m_weekendStageBG.SetActive ( false );

			// Unlock test: the star tier for the current stage must be at least the bonus stage's
			// needStar. For example, a tier of 12 against a needStar of 15 leaves the stage
			// locked, hides the boost panel and shows "12" on the lock panel.
			// StageManager.CurrentStageNum must be a key in BonusStageDataDict.
			int tierValue = StageManager.Instance.GetStageMapStarTier ( StageManager.Instance.CurrentStageNum );
			bool isUnlocked = tierValue >= LogicDataManager.Instance.BonusStageDataStorage.BonusStageDataDict[StageManager.Instance.CurrentStageNum].needStar;

			m_startItemToggles[0].transform.parent.gameObject.SetActive ( isUnlocked );
			m_disableBonustPanel.SetActive ( !isUnlocked );

			if( !isUnlocked )
			{
				m_textCurrentStarValue.text = tierValue.ToString ();
			}
		}
		else if( stageType == PlayType.kEvent )
		{
			m_bonusStageBG.SetActive ( false );
			m_normalStageBG.SetActive ( false );
			m_eventStageBG.SetActive ( true );
			m_weekendStageBG.SetActive ( false );
		}
		else if( stageType == PlayType.kWeekend )
		{
			m_bonusStageBG.SetActive ( false );
			m_normalStageBG.SetActive ( false );
			m_eventStageBG.SetActive ( false );
			m_weekendStageBG.SetActive ( true );
		}
		else
		{
			m_bonusStageBG.SetActive ( false );
			m_normalStageBG.SetActive ( true );
			m_eventStageBG.SetActive ( false );
			m_weekendStageBG.SetActive ( false );
		}

		// The countdown label is visible only for weekend stages, and the star row for every type
		// except event.
		m_textWeekendRemainTime.gameObject.SetActive ( stageType == PlayType.kWeekend );
		m_starRateObj[ 0 ].transform.parent.gameObject.SetActive ( stageType != PlayType.kEvent );
	}

	/// <summary>
	/// MASTER and GUEST character types hide every shadow; all other types show all four, and only
	/// the one under the active background is in view with it.
	/// </summary>
	private void setShadow( int characterType )
	{
		if( (int)BPCore.Data.CharacterType.MASTER == characterType ||
		    (int)BPCore.Data.CharacterType.GUEST == characterType )
		{
			m_normalStageCharacterShadow.SetActive ( false );
			m_bonusStageCharacterShadow.SetActive ( false );
			m_eventStageCharacterShadow.SetActive ( false );
			m_weekendStageCharacterShadow.SetActive ( false );
		}
		else
		{
			m_normalStageCharacterShadow.SetActive ( true );
			m_bonusStageCharacterShadow.SetActive ( true );
			m_eventStageCharacterShadow.SetActive ( true );
			m_weekendStageCharacterShadow.SetActive ( true );
		}
	}

	/// <summary>
	/// Hides all three stars, then shows the first `rate` of them; a rate of 2 lights Star0 and
	/// Star1. Weekly rank stages read their tier for the season that contains the current server
	/// time; every other type reads it by stage type and number.
	/// </summary>
	private void setStarRate ( PlayType stageType, int stageNum )
	{
		for ( int i = 0; i < 3; ++i )
		{
			m_starRateObj[i].SetActive ( false );
		}

		if( stageType == PlayType.kWeeklyRank )
		{
			int seasonID = LogicDataManager.Instance.RankingMapDataStorage.GetSeasonID ( BPCore.Data.TimeUtility.ServerBaseUtcNow );

			int rate = ClientDataManager.Instance.GetWeeklyRankStarTier( stageNum, seasonID );
			for ( int i = 0; i < rate; ++i )
			{
				m_starRateObj[i].SetActive ( true );
			}
		}
		else
		{
			int rate = ClientDataManager.Instance.GetStarTier( stageType, stageNum );
			for ( int i = 0; i < rate; ++i )
			{
				m_starRateObj[i].SetActive ( true );
			}
		}
	}

	/// <summary>
	/// Hides all four goal slots, then fetches the stage spec from the manager that owns the stage
	/// type. A type with no matching manager, or a null spec or condition dictionary, leaves every
	/// slot hidden.
	/// </summary>
	private void setStageGoal ( PlayType stageType, int stageNum )
	{
		for ( int i = 0; i < 4; ++i )
		{
			m_imageGoalItems[i].gameObject.SetActive ( false );
		}

		StageSpec stageSpec = null;

		if ( stageType == PlayType.kNormal )
		{
			stageSpec = StageManager.Instance.GetStageSpec ( stageNum );
		}
		else if ( stageType == PlayType.kBonus )
		{
			stageSpec = BonusStageManager.Instance.GetStageSpec ( stageNum );
		}
		else if ( stageType == PlayType.kEvent || stageType == PlayType.kWeeklyRank ) 
		{
			stageSpec = EventStageManager.Instance.GetStageSpec ( stageNum );
		}
		else if( stageType == PlayType.kWeekend )
		{
			stageSpec = WeekendStageManager.Instance.GetStageSpec( stageNum );
		}

		if ( stageSpec != null && stageSpec.ClearCondition.m_clearConditionDictionary != null )
		{
			int count = 0;
			// Each dictionary entry fills the next slot in enumeration order: the key selects the
			// clear-tile sprite, and the value is shown as the required count.
			foreach ( KeyValuePair< int, int > item in stageSpec.ClearCondition.m_clearConditionDictionary )
			{
				m_imageGoalItems[count].sprite = SpriteManager.Instance.GetClearTileSprite ( item.Key );
				m_textGoalItems[count].text = item.Value.ToString ();
				m_imageGoalItems[count].gameObject.SetActive ( true );
				count = count + 1;
			}
		}
	}

	/// <summary>
	/// With fewer than one life, plays the energy-lack sound, closes this popup and opens the
	/// no-heart popup instead of starting. Otherwise it builds the boost item list, closes the
	/// popup and enters the stage along a path chosen by the current scene.
	/// </summary>
	public void OnClickPlay()
	{
		if ( ClientDataManager.Instance.LifeInfo.Value < 1 )
		{
			SoundManager.Instance.PlayFX ( SoundType.UIEnergyLack );

			ClosePopUp ( m_animator, true, false );
			UIManager.Instance.Open ( UIType.kNoHeartLeft, 0f );

			return;
		}

		// Both play buttons stay disabled until the next Open resets them, except while a tutorial
		// is showing.
		if ( TutorialMananger.Instance != null && TutorialMananger.Instance.IsShowingTutorial == false )
		{
			m_playButton.interactable = false;
			m_adBoostPlayButton.interactable = false;
		}

		GameManager.Instance.PlayCharacterAnimation ( AnimatorHash.Idle );
		GameManager.Instance.SetCharacterAnimationBool ( AnimatorHash.Worry, false );

		SoundManager.Instance.PlayFX ( SoundType.UIButtonTouched );

		List < BPProtocol.ItemInfo > useItemList = new List<BPProtocol.ItemInfo>();

		// 전부 사용하지 않더라도 보낸다.
		for ( int i = 0; i < m_kStartItemMax; ++i )
		{
			if ( m_startItemToggles[ i ].isOn )
			{
				BPProtocol.ItemInfo itemInfo = new BPProtocol.ItemInfo ();
				itemInfo.Count = 1;
				// Each selected slot becomes one ItemInfo with count 1 and the item ID i steps
				// past kBoosterItem3StampMissile.
				itemInfo.ItemID = (int) IngameItemType.kBoosterItem3StampMissile + i;
				useItemList.Add( itemInfo );
			}
		}

		// Unlike the item list, these flags also require the toggle's object to be active, so a
		// slot hidden as locked by setItemOnOff is never flagged.
		GameManager.Instance.m_useStartItemMissile = m_startItemToggles[ 0 ].gameObject.activeSelf && m_startItemToggles[ 0 ].isOn;
		GameManager.Instance.m_useStartItemBomb = m_startItemToggles[ 1 ].gameObject.activeSelf && m_startItemToggles[ 1 ].isOn;
		GameManager.Instance.m_useStartItemColorCube = m_startItemToggles[ 2 ].gameObject.activeSelf && m_startItemToggles[ 2 ].isOn;

		// The popup list is cleared before closing. Every failure callback below re-adds this
		// popup with AddPopupList, so it can be reopened after an error.
		UIManager.Instance.ClearPopUpList ();
		Close ();

		if ( SceneManager.Instance.CurrentScene == SceneType.kMain )
		{
			// Main scene: stage map input is turned off before the request. The error path turns
			// it back on only through the error message's callback. Timeout errors show no message
			// at all.
			StageManager.Instance.SetCurrentStageNum ( StageManager.Instance.CurrentStageType, StageManager.Instance.CurrentStageNum );
			StageMapManager.Instance.SetStageMapInput ( false );

			// With no server, the scene changes straight to the game. Otherwise the change happens
			// only in the stage-enter success callback.
			if ( BPNetworkManager.Instance.IsNoneServer )
			{
				SceneManager.Instance.ChangeScene ( SceneType.kGame );
			}
			else
			{
				BPNetworkManager.Instance.SendStageEnter ( StageManager.Instance.CurrentStageNum, StageManager.Instance.CurrentStageType, useItemList, 
				            delegate ()
				            {
					SceneManager.Instance.ChangeScene ( SceneType.kGame );
				},
				            delegate ( string resultMessage, string errorType )
				            {
					UIManager.Instance.AddPopupList ( this );

					if ( errorType.Equals ( BPProtocol.RequestErrorType.RESPONSE_TIMEOUT.ToString () ) == false )
					{
						UIManager.Instance.OpenErrorMessage ( resultMessage, errorType, string.Empty, 
						                                      delegate ()
						                                      {
							StageMapManager.Instance.SetStageMapInput(true);
						});
					}
				});
			}
		}
		else if ( SceneManager.Instance.CurrentScene == SceneType.kEventStage || SceneManager.Instance.CurrentScene == SceneType.kWeelkyRank )
		{
			// Event stage and weekly rank scenes follow the main-scene flow, but do not touch
			// stage map input and show an error message with an empty callback.
			StageManager.Instance.SetCurrentStageNum ( StageManager.Instance.CurrentStageType, StageManager.Instance.CurrentStageNum );

			if ( BPNetworkManager.Instance.IsNoneServer )
			{
				SceneManager.Instance.ChangeScene ( SceneType.kGame );
			}
			else
			{
				BPNetworkManager.Instance.SendStageEnter ( StageManager.Instance.CurrentStageNum, StageManager.Instance.CurrentStageType, useItemList, 
				            delegate ()
				            {
					SceneManager.Instance.ChangeScene ( SceneType.kGame );
				},
				            delegate ( string resultMessage, string errorType )
				            {
					UIManager.Instance.AddPopupList ( this );

					if ( errorType.Equals ( BPProtocol.RequestErrorType.RESPONSE_TIMEOUT.ToString () ) == false )
					{
						UIManager.Instance.OpenErrorMessage ( resultMessage, errorType, string.Empty, 
						    delegate ()
						    {
						});
					}
				});
			}
		}
		else if ( SceneManager.Instance.CurrentScene == SceneType.kGame )
		{
			// Inside the game scene, when EditorStageDataManager exists the stage restarts locally
			// without any server request.
			if ( EditorStageDataManager.Instance != null )
			{
				GameManager.Instance.SetGameStateInvaild ();
				GameManager.Instance.RestartStage ();
				return;
			}

			if ( BPNetworkManager.Instance.IsNoneServer )
			{
				GameManager.Instance.SetGameStateInvaild ();
				GameManager.Instance.RestartStage ();
			}
			else
			{
				BPNetworkManager.Instance.SendStageEnter ( StageManager.Instance.CurrentStageNum, StageManager.Instance.CurrentStageType, useItemList, 
				            delegate ()
				            {
					GameManager.Instance.SetGameStateInvaild ();
					GameManager.Instance.RestartStage ();
				},
				            delegate ( string requestType, string message )
				            {
					UIManager.Instance.AddPopupList ( this );
					UIManager.Instance.OpenErrorMessage ( requestType, message, string.Empty, null );
				});
			}
		}
	}

	/// <summary>
	/// Outside the editor, in the game scene, it returns to the scene the stage came from (event
	/// stage, weekly rank or main) and only plays the close animation. It returns before Close, so
	/// the companion-UI shutdown in Close does not run on this path. With the editor data manager
	/// present, it clears popups and loads the StageEditor level, then falls through to Close.
	/// </summary>
	public void OnClickClose()
	{
		if ( EditorStageDataManager.Instance == null )
		{
			if ( SceneManager.Instance.CurrentScene == SceneType.kGame )
			{
				if ( StageManager.Instance.CurrentStageType == PlayType.kEvent )
				{
					SceneManager.Instance.ChangeScene ( SceneType.kEventStage );
				}
				else if( StageManager.Instance.CurrentStageType == PlayType.kWeeklyRank )
				{
					SceneManager.Instance.ChangeScene ( SceneType.kWeelkyRank );
				}
				else
				{
					SceneManager.Instance.ChangeScene ( SceneType.kMain );
				}

				ClosePopUp ( m_animator, false, false );
				
				return;
			}
		}
		else
		{
			UIManager.Instance.ClearPopUpList ();

			Application.LoadLevelAsync ( "StageEditor" );
		}

		Close ();
	}

	private void EndCloseAni()
	{
		gameObject.SetActive ( false );
	}

	/// <summary>
	/// Shows the player's owned count for each of the three boost item types.
	/// </summary>
	private void setItemValues()
	{
		for ( int i = 0; i < m_kStartItemMax; ++i )
		{
			m_textStartItemCount[ i ].text = ClientDataManager.Instance.GetUserItemCount ( IngameItemType.kBoosterItem3StampMissile + i ).ToString ();
		}
	}

	private void setItemOnOff()
	{
		if ( StageEditorManager.Instance != null )
		{
			return;
		}

		// item : Range 3 x 3
		if ( ClientDataManager.Instance.MaxPlayAbleStage < LogicDataManager.Instance.ItemInfoDataStorage.ItemInfoDataPack[ ( int ) IngameItemType.kBoosterItem3StampMissile ].UnlockStageNum )
		{
			m_startItemToggles[0].gameObject.SetActive ( false );
			m_disabledStartItem[ 0 ].SetActive ( true );
		}
		else
		{
			m_startItemToggles[0].gameObject.SetActive ( true );
			m_disabledStartItem[ 0 ].SetActive ( false );
		}

		// item : Range 5 x 5
		if ( ClientDataManager.Instance.MaxPlayAbleStage < LogicDataManager.Instance.ItemInfoDataStorage.ItemInfoDataPack[ ( int ) IngameItemType.kBoosterItem5StampBomb ].UnlockStageNum )
		{
			m_startItemToggles[1].gameObject.SetActive ( false );
			m_disabledStartItem[ 1 ].SetActive ( true );
		}
		else
		{
			m_startItemToggles[1].gameObject.SetActive ( true );
			m_disabledStartItem[ 1 ].SetActive ( false );
		}

		if ( ClientDataManager.Instance.MaxPlayAbleStage < LogicDataManager.Instance.ItemInfoDataStorage.ItemInfoDataPack[ ( int ) IngameItemType.kBoosterItemColorCube ].UnlockStageNum )
		{
			m_startItemToggles[2].gameObject.SetActive ( false );
			m_disabledStartItem[ 2 ].SetActive ( true );
		}
		else
		{
			m_startItemToggles[2].gameObject.SetActive ( true );
			m_disabledStartItem[ 2 ].SetActive ( false );
		}
	}

	/// <summary>
	/// Called with the slot index 0..2. If the player owns none of that item, the toggle is forced
	/// off and the buy popup opens for that item ID instead. Otherwise the check mark follows the
	/// toggle and a select or deselect sound plays.
	/// </summary>
	public void OnClickToggleButton( int toggleNum )
	{
		// item count check
		if ( ClientDataManager.Instance.GetUserItemCount ( IngameItemType.kBoosterItem3StampMissile + toggleNum ) <= 0 )
		{
			m_startItemToggles[ toggleNum ].isOn = false;
			m_textStartItemCount[ toggleNum ].gameObject.SetActive ( true );
			m_boostItemBackObj[ toggleNum ].SetActive ( false );

			ClosePopUp ( m_animator, true, false );

			UIBuyItemPopUp uiBuyItemPopUp = ( UIBuyItemPopUp ) UIManager.Instance.Open ( UIType.kBuyItemPopUp, 0f );

			
			if ( uiBuyItemPopUp != null )
			{
				uiBuyItemPopUp.SetItemInfo ( BPProtocol.RewardType.ITEM, ( int ) IngameItemType.kBoosterItem3StampMissile + toggleNum, UIType.kStagePopup );
			}
		}
		else
		{
			if ( m_startItemToggles[ toggleNum ].isOn )
			{
				m_boostItemBackObj[ toggleNum ].SetActive ( true );
				SoundManager.Instance.PlayFX( SoundType.UILevelStarterItemSelected );
			}
			else
			{
				m_boostItemBackObj[ toggleNum ].SetActive ( false );
				SoundManager.Instance.PlayFX( SoundType.UILevelStarterItemDeseleced );
			}
		}

		// Refreshed after every toggle change, since the ad boost button is offered only while no
		// boost item is selected.
		SetPlayButtons();
	}

	/// <summary>
	/// Works only in the game scene, with the same life check as OnClickPlay. After the rewarded ad
	/// completes, it sends a stage-enter request with a null item list. On success it records a
	/// POP_AD request, picks one starting booster, closes the popup and restarts the stage.
	/// </summary>
	public void OnClickADBoostPlay()
	{
		if ( SceneManager.Instance.CurrentScene != SceneType.kGame )
		{
			return;
		}

		if ( ClientDataManager.Instance.LifeInfo.Value < 1 )
		{
			SoundManager.Instance.PlayFX ( SoundType.UIEnergyLack );
			
			ClosePopUp ( m_animator, true, false );
			UIManager.Instance.Open ( UIType.kNoHeartLeft, 0f );
			
			return;
		}
		
		ADManager.Instance.ShowRewardBasedVideoAd ( "RandomBooster", 
		                                            delegate () 
		                                            {
														BPNetworkManager.Instance.SendStageEnter ( StageManager.Instance.CurrentStageNum, StageManager.Instance.CurrentStageType, null, 
														              delegate ()
														              {
																		ClientDataManager.Instance.AddAdRequestInfo( BPProtocol.ADType.POP_AD );
																		
																		// 0 ~ 49 : missile
																		// 50 ~ 94 : bomb 
																		// 95 ~  : cui cube
																		
																		int rand = UnityEngine.Random.Range ( 0, 100 );
																		if ( 0 <= rand && rand < 50 )
																		{
																			GameManager.Instance.m_useStartItemMissile = true;
																			GameManager.Instance.m_useStartItemBomb = false;
																			GameManager.Instance.m_useStartItemColorCube = false;
																		}
																		else if ( 50 <= rand && rand < 95 )
																		{
																			GameManager.Instance.m_useStartItemMissile = false;
																			GameManager.Instance.m_useStartItemBomb = true;
																			GameManager.Instance.m_useStartItemColorCube = false;
																		}
																		else 
																		{
																			GameManager.Instance.m_useStartItemMissile = false;
																			GameManager.Instance.m_useStartItemBomb = false;
																			GameManager.Instance.m_useStartItemColorCube = true;
																		}
																		
																		UIManager.Instance.ClearPopUpList ();
																		Close ();
																		
																		StageManager.Instance.SetCurrentStageNum ( StageManager.Instance.CurrentStageType, StageManager.Instance.CurrentStageNum );
																		GameManager.Instance.SetGameStateInvaild ();
																		GameManager.Instance.RestartStage ();

																		UICurrency uiCurrency = ( UICurrency )UIManager.Instance.GetUI( UIType.kCurrency );
																		uiCurrency.ReturnBaseSetting();
																	}, 
														              delegate ( string requestType, string message )
														              {
																		UIManager.Instance.OpenErrorMessage ( requestType, message, string.Empty, null );
																	}, 
														              true );
		});
	}
	
	public void SetPlayButtons()
	{
		if ( SceneManager.Instance.CurrentScene != SceneType.kGame ||
		     ClientDataManager.Instance.IsAdEnable(false) == false || 
			 ClientDataManager.Instance.CanRequestAD ( BPProtocol.ADType.POP_AD ) == false )
		{
			m_disableAdBoostPlayButton.SetActive( false );
			m_adBoostPlayButton.gameObject.SetActive( false );
		}
		else
		{
			bool isSelectAllItem = true;
			
			for ( int i = 0; i < m_kStartItemMax; ++i )
			{
				if( m_startItemToggles[ i ].isOn )
				{
					isSelectAllItem = false;
					break;
				}
			}
			
			m_disableAdBoostPlayButton.SetActive( !isSelectAllItem );
			m_adBoostPlayButton.gameObject.SetActive( isSelectAllItem );
		}
	}

}
