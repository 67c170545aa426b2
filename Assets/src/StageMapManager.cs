/*
 * Drives the scrolling stage map on the main screen. A pool of StageMap pages, each kMapHeight
 * tall, sits under one pivot transform and is refilled as the player scrolls. The player's icon,
 * friend and NPC icons, and gift box markers are placed from per-page stage coordinate tables.
 * Initialize must run first; LoadStageMap then places pages around the focus stage, positions
 * icons and enables input, and StartStageMapAni picks the walk animation or popup that follows.
 * GetStageMapIndex turns a global stage number into a page index and a 1-based slot, and most
 * placement code builds on it. Flags set by SetMapBgClearStageInfo and
 * UpdateCurrentBonusStageStarRate are read later by the clear animation and the popup chain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using BPProtocol;
using BPCore.Data;
using BPCore.Logic;
using BPClient.Logic;
using PelbeLor.Library;

/// <summary>
/// ステージマップマネージャ
/// </summary>
public class StageMapManager : TMonoSingleton<StageMapManager>
{
	#region constants

	/// <summary>
	/// マップ1枚の高さ
	/// </summary>
	public const float kMapHeight = 2048.0f;
	
	/// <summary>
	/// StageMapMgr管理最大値
	/// </summary>
	public const int kStageMaxValue = 15;

	/// <summary>
	/// ステージマップ最大値
	/// </summary>
	public const int kMaxMapCount = 30;

    #endregion constants

    /// <summary>
    /// スクロールステージマップピボットTransform
    /// </summary>
    Transform m_mapContollerTrans;

	/// <summary>
	/// マップオブジェクトプール
	/// </summary>
	ObjectPool<StageMap> m_stageMapPool;

	/// <summary>
	/// スクロールステージマップ動作情報
	/// </summary>
	MainSceneInput m_stageMapInput;

	/// <summary>
	/// 前開始時の最後端部マップインデックス
	/// </summary>
	int m_preMapIndex;

	/// <summary>
	/// 現在アクティブマップindex
	/// </summary>
	int m_acvtiveMapIndex;

	/// <summary>
	/// マップオブジェクトプールサイズ
	/// </summary>
	public int m_stageMapPoolSize = 7;

	/// <summary>
	/// MAIN背景に使用するマップ開始点 ｘ・ｙ
	/// </summary>
	public Sprite[] RoadPoints;

	/// <summary>
	/// MAIN背景に使用するマップLINEオブジェクトテクスチャー
	/// </summary>
	public Sprite[] RoadLines;

	/// <summary>
	/// 現在表示中のステージマップインデックス
	/// </summary>
	public int CurrentStageMapIndex = -1;

	/// <summary>
	/// マイアイコンオブジェクト（マップ位置設定）
	/// </summary>
	Transform m_myIconTrans;

	/// <summary>
	/// 初めて最大ステージ到達
	/// </summary>
	bool m_isFirstClearLoad;

	/// <summary>
	/// 前開始時の最大ステージ
	/// </summary>
	int m_preLastStageNum = -1;

	/// <summary>
	/// MAP中にいるユーザーアイコン
	/// </summary>
	Dictionary<int, MapUserCharIcon> m_mapUserCharIconDict;

	/// <summary>
	/// MAP中にいるユーザーアイコンリスト（Friend + NPC）
	/// </summary>
	List<MapUserCharIcon> m_friendMapUserIconList = new List<MapUserCharIcon>();
		
	/// <summary>
	/// 解禁背景アニメーション表示するかどうか
	/// </summary>
	bool m_isActiveMapOpenAni = false;
	
	/// <summary>
	/// 開放する背景のマップインデックス
	/// </summary>
	int m_openCloudMapIndex;

	/// <summary>
	/// 現在開放予定であるボーナス
	/// </summary>
	bool m_isOpenBonusStageNow = false;

	/// <summary>
	/// ボーナスステージ入場
	/// </summary>
	bool m_isOpenEnterBonusStage = false;

	/// <summary>
	/// 開放するボーナスステージ番号
	/// </summary>
	int m_openedBonusStageNum = 0;

	/// <summary>
	/// ステージバックグラウンドフォルダパス
	/// </summary>
	const string m_kStageMapBGPath = "StreamingAssets/BG/{0}";

	/// <summary>
	/// prefabロード開始するリスト
	/// </summary>
	List<string> m_preLoadStageMapList;

	/// <summary>
	/// ローディング中かどうか
	/// </summary>
	bool m_isLoadingMap = false;
	
	/// <summary>
	/// ステージ位置調整基準値
	/// </summary>
	public float LandscapeMarginPosY = 486.0f;


	/// <summary>
	/// 前カメラのy有効値
	/// </summary>
	float m_preStageMapPoxY;

	/// <summary>
	/// 変換するカメラ位置y
	/// </summary>
	float m_changedStageMapPosY;

	
	/// <summary>
	/// 最後ロード中ステージマップ位置
	/// </summary>
	public int LastScollLoadingIndex = -1;

	/// <summary>
	/// 初回起動ポップアップ表示フラグ
	/// </summary>
	bool m_firstRuntime = true;

	/// <summary>
	/// ハート送信ポップアップ表示
	/// </summary>
	bool m_isShowAbleSendHeartPopup = true;

	/// <summary>
	/// 初めてのゲーム起動に認識するためのキー
	/// </summary>
	const string m_kShowNewUserRewardKey = "m_kShowNewUserRewardKey";

	/// <summary>
	/// メインUI
	/// </summary>
	UIMainState m_uimain;

	/// <summary>
	/// ゲーム起動時にもう一度表示するかどうか
	/// </summary>
	public bool isShowCachChestFullPopup = false;

	/// <summary>
	/// 最大解禁ステージをクリアしたかどうか
	/// </summary>
	public bool isMaxAbleStageClear = false;

	/// <summary>
	/// プレゼント箱のGameObject
	/// </summary>
	GameObject m_giftBoxGo;

	/// <summary>
	/// プレゼント箱鍵のGameObject
	/// </summary>
	GameObject m_giftBoxKeyGo;

	/// <summary>
	/// マップインデックス計算用の位置補正値
	/// </summary>
	const float m_kTransStep = 350.0f;

	/// <summary>
	/// 基準カメラサイズ
	/// </summary>
	float m_kBasicCameraSize = 538.2713f;
	

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{	
		// The pivot is found by scene object name. Every page, icon and gift marker is parented to
		// it, so changing its localPosition scrolls the whole map. Every other method dereferences
		// these fields, so Initialize must run before them.
		m_mapContollerTrans = GameObject.Find("StageMapPivot").transform;
		m_myIconTrans = m_mapContollerTrans.Find("MYIconPivot");
		// Moves the player's icon one unit along -z so it sits in front of the pages. getStagePos
		// returns z 0, so later repositioning adds Vector3.back again to keep this offset.
		m_myIconTrans.localPosition += Vector3.back;
		m_stageMapInput = m_mapContollerTrans.GetComponent<MainSceneInput>();
		// Input stays off until LoadStageMap has placed the pages, so scrolling cannot reach
		// SetTranslateStageMap before the pool holds anything.
		m_stageMapInput.enabled = false;

		m_changedStageMapPosY = -1000.0f;

		//ステージマップオブジェクトプールスケール値をデバイスによってサイズ変更
		m_stageMapPoolSize = (TMonoSingleton<SystemManager>.Instance.IsLowMemoryDevice) ? 5 : m_stageMapPoolSize;
		
		m_acvtiveMapIndex = m_preMapIndex;
		m_preStageMapPoxY = 0.0f;
		m_preLoadStageMapList = new List<string>();

		//現在、最後まで完了ステージ地区を獲得
		m_preMapIndex = GetStageMapIndex(ClientDataManager.Instance.MaxPlayAbleStage)[0];
		// m_preMapIndex now holds the page of the highest playable stage. From page 1 upward, the
		// active index is stepped back by one.
		if(m_preMapIndex > 0)
		{
			m_acvtiveMapIndex -= 1;
		}

		//初回は<ステージ番号、ユーザーアイコン情報>辞書を初期化する
		m_mapUserCharIconDict = new Dictionary<int, MapUserCharIcon>();

		// The pool is sized from m_stageMapPoolSize, which is reduced to 5 on low-memory devices.
		// An entry counts as free when its GameObject is inactive. The factory instantiates the
		// StageMap prefab under the pivot and initializes it, and the last delegate destroys a
		// page's GameObject.
		m_stageMapPool = new ObjectPool<StageMap>(m_stageMapPoolSize, x => !x.gameObject.activeSelf, () => {
			GameObject stageMapGo =  GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/StageMap/StageMap"));
			stageMapGo.transform.SetParent(m_mapContollerTrans);
			StageMap stageMap = stageMapGo.GetComponent<StageMap>();
			stageMap.Initialize();

			return stageMap;
		}, x => {
			//produce

		}, x => {
				GameObject.Destroy(x.gameObject);
		});
	}

	/// <summary>
	/// 削除
	/// </summary>
	public override void Destroy() 
	{
	}

	/// <summary>
	/// With -1, the next LoadStageMap has no baseline, so m_isFirstClearLoad stays false on that
	/// load unless the first-login branch turns the baseline into 0.
	/// </summary>
	public void ResetPreLastStageNum() { m_preLastStageNum = -1; }

	/// <summary>
	/// ステージマップ読み込み
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator LoadStageMap()
	{
		// Story play focuses on the stage just played; every other play type focuses on the
		// highest playable stage.
		int focusStageNum = (StageManager.Instance.CurrentStageType.Equals(PlayType.kStory)) ? ClientDataManager.Instance.CurrentPlayingStage 
		                                                                                     : ClientDataManager.Instance.MaxPlayAbleStage;

		// 最初ログインである場合、セルの位置からカメラのY変数が違うので修正
		if(LoginManager.Instance.isFirstLogin && m_preLastStageNum == -1)
		{
			// With a baseline of 0, a first-login player whose LastClearedStage is 3 gets
			// m_isFirstClearLoad true below, which triggers the walk animation in
			// StartStageMapAni.
			m_preLastStageNum = 0;
		}

		//最大ステージをチェック
		m_isFirstClearLoad = m_preLastStageNum >= 0 && ClientDataManager.Instance.LastClearedStage > m_preLastStageNum;
		// The baseline is refreshed on every load, so the first-clear flag fires once per
		// increase. Example: loads that see LastClearedStage 4 and then 5 each fire, but a second
		// load that sees 5 again does not.
		m_preLastStageNum = ClientDataManager.Instance.LastClearedStage;

		//雲が表示される位置視界を押さえる
		float cloudEndMargin = (m_kBasicCameraSize - Camera.main.orthographicSize) * 2.0f;

		// The cloud end pivot sits at MaxHeight minus twice the gap between m_kBasicCameraSize and
		// the current orthographic size. Example: a size of 500 gives a margin of about 76.54, so
		// the pivot moves that much lower; a larger camera raises it instead.
		m_mapContollerTrans.Find("CloudEndPivot").localPosition = new Vector3(0.0f, m_stageMapInput.MaxHeight - cloudEndMargin, 0.0f);
		// The coroutine waits until pages around the focus stage are placed and the pivot has
		// moved. It passes isSceneChanged true, so SetMapStagePos skips its m_uimain calls;
		// m_uimain is only fetched a few steps further down.
		yield return StartCoroutine(SetMapStagePos(focusStageNum, true, true));
		NPCManager.Instance.CheckStageMapIndex();
		setCurrentBgPos();
		// Places the player's icon directly at MaxPlayAbleStage, without the walk animation.
		setMyIconStagePos();
		// Rebuilds the gift box markers, the player's profile picture, friend and NPC icons, and
		// the current character prefab.
		setIconsImages();

		m_uimain = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);

		// Input is enabled only after pages, icons and the main UI reference are all set.
		m_stageMapInput.enabled = true;
	}

	/// <summary>
	/// ゲーム起動時に到達したステージにアニメーションを遊ぶ
	/// </summary>
	public void StartStageMapAni()
	{
		// Cleared here; only myIconMoveToEnd sets it back to true. CheckGiftBox does nothing for a
		// still-live box unless it is set.
		isMaxAbleStageClear = false;
		
		// On a newly cleared stage, the icon jumps to the stage just played and touches are
		// blocked. After one second, ApplyUserStageBg starts the cloud-open and walk sequence. On
		// the walk path, myIconMoveToEnd re-enables touch at the end.
		if(m_isFirstClearLoad)
		{
			m_isFirstClearLoad = false;
			m_myIconTrans.localPosition = getStagePos(ClientDataManager.Instance.CurrentPlayingStage) + Vector3.back;
			UIManager.Instance.TouchDisable();

			StartCoroutine(BPUtillity.SleepEndEvent(()=>{
				ApplyUserStageBg();
			}, 1.0f));
		}
		else
		{
			// The first entry after startup, or after ResetFirstRuntime, runs the notice,
			// attendance and heart popup chain once.
			if(m_firstRuntime)
			{
				m_firstRuntime = false;
				StartCoroutine(showFristRuntimePopupEvents());
			}
			else
			{				
				// Later entries choose one follow-up by priority: tutorial, pending bonus-stage
				// opening, cash chest full, gift box, special offer. Only the first that applies
				// is shown in this call.
				if(TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
				{
					TutorialMananger.Instance.ShowTutorial();
					return;
				}
				else if(m_isOpenBonusStageNow)
				{
					// The flag is cleared before the coroutine starts, so each bonus opening
					// produces one alert.
					m_isOpenBonusStageNow = false;
					StartCoroutine(OpenBonusStageAlert());
				}
				else if(CheckCachChesetFull())
				{
					UIManager.Instance.TouchEnable();
					return;
				}
				else if(CheckGiftBox())
				{
					UIManager.Instance.TouchEnable();
					return;
				}
				else if(SpecialOfferManager.Instance.IsShowSpecialOffer)
				{
					UIManager.Instance.Open(UIType.kSpecialOffer);
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// ステージマップ位置変換
	/// </summary>
	/// <param name="posY">グローバルベース位置</param>
	public void SetTranslateStageMap(float posY)
	{	
		//画面上のステージインデックス設定
		CurrentStageMapIndex = (posY >= m_preStageMapPoxY) ? (int)(posY / kMapHeight) 
		                                                   : (int)(posY / kMapHeight);

		//現在視野、現在アイコン表示有効値比較する
		if(m_uimain != null)
		{
			// posY is the positive scroll depth (stagePositionMove passes the negated pivot y), so
			// it compares directly with the icon's local y. The find-me control shows when the gap
			// exceeds 667 units.
			m_uimain.SetActiveFindMe(Mathf.Abs(m_myIconTrans.localPosition.y - posY) > 667.0f);
		}
		
		//視野にマップ範囲から外れているマップを分析する。
		if(m_preMapIndex != CurrentStageMapIndex)
		{
			//タッチ位置差より小さい場合、無視する。
			if(Mathf.Abs(m_changedStageMapPosY - posY) < 0.0f)
				return;

			// Records the scroll position at which this page change was handled.
			m_changedStageMapPosY = posY;

			// nextIndex is the page just past the view in the scroll direction: the current page
			// when moving to lower indices, the next one when moving higher. If the pool already
			// shows it, nothing loads and only m_preMapIndex changes.
			int nextIndex = CurrentStageMapIndex < m_preMapIndex ? CurrentStageMapIndex : CurrentStageMapIndex + 1;
			
			if(null == m_stageMapPool.m_objectPoolList.Find(x => x.StageMapIndex == nextIndex))
			{
				// d is the fill direction and tempIndex the start offset. Example with a pool of
				// 7: moving up to page 4 requests pages 3 to 9 and disables pooled pages below 3;
				// moving down to page 4 requests 6 down to 0 and disables pages above 6.
				int d = CurrentStageMapIndex < m_preMapIndex ? -1 : 1;
				int tempIndex = CurrentStageMapIndex < m_preMapIndex ? 2 : -1;

				//残りのオブジェクトプール隠す
				LastScollLoadingIndex = m_acvtiveMapIndex = CurrentStageMapIndex + tempIndex + ((m_stageMapPoolSize - 1) * d);
				if(LastScollLoadingIndex < 0){
					LastScollLoadingIndex = 0;
				}else if(LastScollLoadingIndex >= StageManager.Instance.MapMaxIndex){
					LastScollLoadingIndex = StageManager.Instance.MapMaxIndex-1;
				}
				StartCoroutine(loadingScrollMapEnd());

				if(m_acvtiveMapIndex < 0)
					m_acvtiveMapIndex = 0;

				List<StageMap> removeObjectList = (d > 0) ? m_stageMapPool.m_objectPoolList.FindAll(z => z.StageMapIndex < CurrentStageMapIndex + tempIndex)
				                                          : (m_stageMapPool.m_objectPoolList.FindAll( y => y.StageMapIndex > CurrentStageMapIndex + tempIndex));

				// Pages outside the new range are disabled before any new ones are popped from the
				// pool.
				foreach(StageMap go in removeObjectList)
				{
					go.DisableMap();
				}
				
				//位置によるステージマップのインデックスを見つけてプールサイズ分のオブジェクトを設置する。						
				bool hidden = true;
				// Each index below MapMaxIndex that no pooled page already shows is popped and
				// loaded. The loads run as parallel coroutines and are not awaited here.
				for(int i = 0; i < m_stageMapPoolSize; i++)
				{
					m_acvtiveMapIndex = CurrentStageMapIndex + tempIndex + (i * d);
					if(m_acvtiveMapIndex < StageManager.Instance.MapMaxIndex && null == m_stageMapPool.m_objectPoolList.Find(y => y.StageMapIndex == m_acvtiveMapIndex))
					{
						StageMap stageMap = m_stageMapPool.PopObject();
						StartCoroutine(stageMap.SetStageMap(m_acvtiveMapIndex, true));
						hidden = false;
					}
				}

				// When every index in range was already present or out of range, nothing will
				// load. The marker is cleared at once so the overlay coroutine can finish.
				if(hidden)
				{
					LastScollLoadingIndex = -1;
				}
			}

			// Updated whether or not anything loaded, so the next call compares against this page.
			m_preMapIndex = CurrentStageMapIndex;

		}

		// Kept for comparison on the next call.
		m_preStageMapPoxY = posY;
	}

	/// <summary>
	/// マップロード終了した場合
	/// </summary>
	/// <returns>コルーチン</returns>
	IEnumerator loadingScrollMapEnd()
	{
		// Shows the overlay and polls once per frame until LastScollLoadingIndex is -1. It then
		// starts asset unloading and hides the overlay. If the marker never returns to -1, the
		// overlay stays up.
		UIManager.Instance.OnLoadingActive(true, false);
		while(LastScollLoadingIndex != -1)
		{
			yield return null;
		}	

		StartCoroutine(unloadMemory());
		UIManager.Instance.OnLoadingActive(false, false);
	}

	/// <summary>
	/// 現在のステージマップの位置を設定する
	/// </summary>
	/// <param name="StageNum">現在ステージNumber.</param>
	/// <param name="isSceneChanged">すでに現在レイヤに居るかどうか</param>
	/// <param name="isWaitSetting">外部壁紙設定おわるのを待機する</param>
	/// <returns>コルーチン</returns>
	public IEnumerator SetMapStagePos(int StageNum, bool isSceneChanged = false, bool isWaitSetting = false)
	{
		// pivotVec is the negated map-space y of the stage, so moving the pivot there brings the
		// stage to the view origin. The value is capped at -MaxHeight.
		Vector3 pivotVec = GetMapStagePos(StageNum);

		//限界値超えてしまったら、視野地区を現在マップに表示するようにする
		if(pivotVec.y <= -m_stageMapInput.MaxHeight)
			pivotVec.y = -m_stageMapInput.MaxHeight;

		// Example: a camera size of 538.2713 gives deltaCameraY of about 485.73, so a stage at
		// depth 1600 gives mapIndex (1600+485.73)/2048, truncated to 1.
		float deltaCameraY = (kMapHeight / 2.0f) - Camera.main.orthographicSize;
		int mapIndex = (int)((-pivotVec.y + deltaCameraY) / kMapHeight);

		int maxStageIndex = GetStageMapIndex(StageManager.Instance.TotalStages)[0];

		List<int> nextMapList = new List<int>();
		//起点から右方、左方、右方、左方、左方・・・の順番でオブジェクトロード。
		int signValue = 1;
		// Builds the order: centre, then one lower, one higher, two lower, two higher. index is
		// ((i+1)/2), negated for odd i. Example: a pool of 5 centred on page 3 gives 3, 2, 4, 1,
		// 5. Indices outside 0 to MapMaxIndex-1 are dropped, so fewer pages load near either end.
		for(int i = 0; i < m_stageMapPoolSize; i++)
		{
			signValue = ((i % 2) == 0) ? 1 : -1;
			int index = (((i + 1) / 2) * signValue);

			if((mapIndex + index) >= 0 && (mapIndex + index) < StageManager.Instance.MapMaxIndex)
			{
				nextMapList.Add(mapIndex + index);
			}
		}

		//ピボット位置設定
		m_mapContollerTrans.transform.localPosition = pivotVec;

		//残りのオブジェクトプール隠す
		List<StageMap> poolList = m_stageMapPool.m_objectPoolList.FindAll(x => !nextMapList.Contains(x.StageMapIndex));
		// Pages not in the new list are disabled before loading starts.
		for(int i = 0; i < poolList.Count; i++)
		{
			poolList[i].DisableMap();
		}

		// The same order is walked again. Each SetStageMap load is awaited, so pages arrive one at
		// a time, nearest the focus first.
		for(int i = 0; i < m_stageMapPoolSize; i++)
		{
			signValue = ((i % 2) == 0) ? 1 : -1;
			int index = (((i + 1) / 2) * signValue);

			if((mapIndex + index) >= 0 && (mapIndex + index) < StageManager.Instance.MapMaxIndex)
			{
				m_acvtiveMapIndex = mapIndex + index;
				StageMap stageMap = m_stageMapPool.PopObject();
				if(m_acvtiveMapIndex < StageManager.Instance.MapMaxIndex && null == m_stageMapPool.m_objectPoolList.Find(y => y.StageMapIndex == m_acvtiveMapIndex))
				{

					//登録
					yield return StartCoroutine(stageMap.SetStageMap(m_acvtiveMapIndex));
				}
			}
		}
		
		// m_preMapIndex comes from the stage's page. CurrentStageMapIndex comes from the pivot
		// depth plus m_kTransStep; for example, depth 1800 gives (1800+350)/2048, truncated to 1.
		m_preMapIndex = GetStageMapIndex(StageNum)[0];
		CurrentStageMapIndex = (int)((-pivotVec.y + m_kTransStep) / kMapHeight);

		
		// The main UI is only touched outside scene changes. The find-me test adds the pivot y
		// (negative depth) to the icon y, which equals the difference used in
		// SetTranslateStageMap.
		if(!isSceneChanged)
		{
			m_uimain.WorldMapLoadingEnd();

			m_uimain.SetActiveFindMe(Mathf.Abs(m_myIconTrans.localPosition.y + m_mapContollerTrans.localPosition.y) > 667.0f);
		}

		// Runs after the pages are swapped, so textures from disabled pages can be released.
		StartCoroutine(unloadMemory());
	}
	
	/// <summary>
	/// 現在のステージマップの位置を取得する
	/// </summary>
	/// <param name="StageNum">現在ステージnumber.</param>
	private Vector3 GetMapStagePos(int StageNum)
	{
		// Stage numbers past TotalStages are treated as the last stage.
		if(StageNum > StageManager.Instance.TotalStages)
		{
			StageNum = StageManager.Instance.TotalStages;
		}

		int[] mapIndex= GetStageMapIndex(StageNum);
		
		int index = mapIndex[0];
		// The slot from GetStageMapIndex is 1-based, hence the -1. StageMapDataPack is read with
		// the page index as its key. Its keys must therefore run 0 to Count-1 in the same order
		// GetStageMapIndex enumerates them.
		float pivotPosY = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[mapIndex[0]].StagePositionYList[mapIndex[1] - 1];
		Vector3 stageAndMapMoveVec = Vector3.zero;
		
		// Global y is page times kMapHeight plus the stage's local y, clamped to -MinHeight at the
		// low end and to Count times kMapHeight at the top. Example: page 2 with local y 300 gives
		// 4396, so the pivot becomes -4396.
		if((kMapHeight * index + pivotPosY) <= -m_stageMapInput.MinHeight)
		{
			stageAndMapMoveVec = new Vector3(0.0f, -m_stageMapInput.MinHeight, 0.0f);
		}
		else if((kMapHeight * index + pivotPosY) >= LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count * kMapHeight)
		{
			stageAndMapMoveVec.y = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count * kMapHeight;
		}
		else
		{
			stageAndMapMoveVec.y = kMapHeight * index + pivotPosY;
		}

		return -stageAndMapMoveVec;
	}
	
	/// <summary>
	/// 背景効果を適用する
	/// </summary>
	public void ApplyUserStageBg()
	{
		// Called one second after the clear in StartStageMapAni. It only does work through the
		// isClear branch.
		setCurrentBgPos(true);
	}

	/// <summary>
	/// 現在ステージの位置にMyIconを設置する
	/// </summary>
	/// <param name="isClear">マップ位置がステージクリアしたかどうか調整する</param>
	private void setMyIconStagePos(bool isClear = false)
	{
		// The icon walks to the highest playable stage over 0.5 s. At the same time, the pivot
		// shifts by the same vertical distance over 0.2 s so the view follows. The pivot target is
		// floored at -MaxHeight.
		if(isClear)
		{
			Vector3 desVec = getStagePos(ClientDataManager.Instance.MaxPlayAbleStage);

			Vector3 srcMapPos = m_mapContollerTrans.position;
			// Example: an icon at y 900 walking to 1100 lowers the pivot target by 200.
			srcMapPos.y -= (desVec.y - m_myIconTrans.localPosition.y);
			if(srcMapPos.y < -m_stageMapInput.MaxHeight)
				srcMapPos.y = -m_stageMapInput.MaxHeight;

			m_myIconTrans.Find("MyIcon/Prefab").GetComponentInChildren<Animator>().Play(AnimatorHash.Walk);

			// myIconMoveToEnd runs when the walk finishes and chooses the follow-up popup.
			StartCoroutine(BPUtillity.LocalPositionMove(m_myIconTrans, m_myIconTrans.localPosition, desVec, 0.5f, () =>{myIconMoveToEnd();}));
			StartCoroutine(BPUtillity.LocalPositionMove(m_mapContollerTrans, m_mapContollerTrans.localPosition, srcMapPos, 0.2f, null));
		}
		else
		{
			// Without isClear, the icon is placed directly at the stage, one unit toward the
			// camera.
			m_myIconTrans.localPosition = getStagePos(ClientDataManager.Instance.MaxPlayAbleStage) + Vector3.back;
		}
	}

	/// <summary>
	/// アイコン移動完了
	/// </summary>
	void myIconMoveToEnd()
	{
		// Returns the character to its idle animation after the walk.
		m_myIconTrans.Find("MyIcon/Prefab").GetComponentInChildren<Animator>().Play(AnimatorHash.Idle);

		// While MaxPlayAbleStage is within TotalStages, a popup is chosen; past it, the max-level
		// notice is shown instead.
		if(StageManager.Instance.TotalStages >= ClientDataManager.Instance.MaxPlayAbleStage)
		{
			// The tutorial takes precedence. It is shown after 0.2 s, and the method returns
			// before the TouchEnable at the end.
			if(TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
			{
				StartCoroutine(BPUtillity.SleepEndEvent(()=>{
					TutorialMananger.Instance.ShowTutorial();
						},0.2f));
				return;
			}
			else
			{
				// Marks that the highest unlocked stage was just cleared. CheckGiftBox's live-box
				// branch acts only while this is true.
				isMaxAbleStageClear = true;

				// Priority order: bonus-stage alert, cash chest obtained, cash chest full, gift
				// box, rating popup, then the stage popup. Each check branch returns after
				// enabling touch, which skips the sound.
				if(m_isOpenBonusStageNow)
				{
					m_isOpenBonusStageNow = false;
					StartCoroutine(OpenBonusStageAlert());
				}
				else if(CheckCashChestGet())
				{
					UIManager.Instance.TouchEnable();
					return;
				}
				else if(CheckCachChesetFull())
				{
					UIManager.Instance.TouchEnable();
					return;
				}
				else if(CheckGiftBox())
				{
					UIManager.Instance.TouchEnable();
					return;
				}
				else if (UIManager.Instance.CheckRatingPopup())
				{
					UIManager.Instance.TouchEnable();
					return;
				}
				else
				{
					// The new-user reward opens once: when MaxPlayAbleStage is 2, UnlimitedLife is
					// still in the future and the PlayerPrefs key is 0. The key is set to 1 first.
					// The stage popup still opens afterwards.
					if (ClientDataManager.Instance.MaxPlayAbleStage == 2 && (ClientDataManager.Instance.UnlimitedLife > TimeUtility.ServerBaseUtcNow)
					    && (PlayerPrefs.GetInt(m_kShowNewUserRewardKey, 0) == 0))
					{
						PlayerPrefs.SetInt(m_kShowNewUserRewardKey, 1);
						UIManager.Instance.Open(UIType.kNewUserRewardPopup);
					}
					OpenStagePopup();
				}
			}
			
			//サウンド
			SoundManager.Instance.PlayFX(SoundType.UIButtonTouched, false);
		}
		else
		{
			//最大レベル到達のお知らせ
			UIMessagePopUp mPopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
			if(mPopup != null)
			{
				string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
				string message = LogicDataManager.Instance.StringBagStorage.GetString("message.notice.level.max");
				string okMsg = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");
				mPopup.SetMassegePopUp(BPMessageType.kOk, title, message, okMsg);
			}
		}

		// Reached from the bonus-alert branch, the stage-popup branch and the max-level branch.
		UIManager.Instance.TouchEnable();
	}

	/// <summary>
	/// my icon バックグラウンド移動終了した場合
	/// </summary>
	void myMoveBgPosEnd()
	{
		// バックグラウンド移動終了した場合
		setMyIconStagePos(true);
	}
	
	/// <summary>
	/// 現在のステージの位置にバックグラウンドを位置づける
	/// </summary>
	/// <param name="isClear">ステージに居ることを認識したかどうか</param>
	private void setCurrentBgPos(bool isClear = false)
	{
		// Only isClear true does anything. LoadStageMap calls this without it, so there the call
		// has no effect.
		if(isClear)
		{
			// m_isActiveMapOpenAni is set by SetMapBgClearStageInfo when the cleared stage ended a
			// page. The next page's cloud opens and the walk starts. If that page is not in the
			// pool, the max-level notice is shown and the icon does not move.
			if(m_isActiveMapOpenAni)
			{
				// 今回クリアしたステージがマップ切り替え地点である場合
				m_isActiveMapOpenAni = false;
				StageMap tempStageMap = m_stageMapPool.m_objectPoolList.Find(x=>x.StageMapIndex == m_openCloudMapIndex);
				if(null != tempStageMap)
				{	
					// destPos is the stage halfway through the opened page: that page's last
					// global stage number minus half its StageCount. Example: a cumulative total
					// of 60 with StageCount 20 gives stage 50.
					Vector3 destPos = getStagePos(GetMapMaxStageNum(tempStageMap.StageMapIndex) - (tempStageMap.StageCount / 2));

					Vector3 srcMapPos = m_mapContollerTrans.position;
					Vector3 srcMapPos2 = m_mapContollerTrans.position;
					srcMapPos.y -= (destPos.y - m_myIconTrans.localPosition.y);
					if(srcMapPos.y < -m_stageMapInput.MaxHeight)
						srcMapPos.y = -m_stageMapInput.MaxHeight;

					// The cloud animation and the icon walk start in the same frame. The walk
					// targets MaxPlayAbleStage.
					tempStageMap.PlayCloudOpen();
					myMoveBgPosEnd();
				}
				else
				{
					UIMessagePopUp mPopup = (UIMessagePopUp)UIManager.Instance.Open(UIType.kMessagePopUp);
					if(mPopup != null)
					{   // 最大レベル到達のお知らせ
						string title = LogicDataManager.Instance.StringBagStorage.GetString("common.stage.bonus.notice");
						string message = LogicDataManager.Instance.StringBagStorage.GetString("message.notice.level.max");
						string okMsg = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");
						mPopup.SetMassegePopUp(BPMessageType.kOk, title, message, okMsg);
					}
				}
			}
			else
			{
				myMoveBgPosEnd();
			}
		}
	}
	
	/// <summary>
	/// MAP/鍵/STAGE MAP情報の中に入ったステージオブジェクトの位置を現在ステージ位置にかける
	/// </summary>
	/// <param name="stageNum">設定する場所　STAGE NUMBER </param>
	private Vector3 getStagePos(int stageNum)
	{
		// Out-of-range stage numbers clamp to the last stage, as in GetMapStagePos.
		if(stageNum > StageManager.Instance.TotalStages)
		{
			stageNum = StageManager.Instance.TotalStages;
		}
		
		int[] mapIndex = GetStageMapIndex(stageNum);
		
		// x and y come from the page's position lists at the 1-based slot, and y is shifted up by
		// page times kMapHeight. Example: the 5th stage of page 1 gets its list y plus 2048. z is
		// 0.
		Vector3 pos = new Vector3(LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[mapIndex[0]].StagePositionXList[mapIndex[1] - 1],
		                LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[mapIndex[0]].StagePositionYList[mapIndex[1] - 1] + (mapIndex[0] * kMapHeight),
		                0.0f);

		return pos;
	}

	/// <summary>
	/// ステージ番号でマップインデックスを取得する
	/// 上位→下位の順番（＋地区別座標値の中にステージIDの中を探す）
	/// </summary>
	/// <param name="stageNum">STAGE NUMBER </param>
	public int[] GetStageMapIndex(int stageNum)
	{
		//マップインデックス
		int mapIndex = 0;

		//当てられた地区の自分のマップの中のステージ番号
		int stageAddCount = 0;

		// Walks pages in enumeration order, adding each page's stage count until the running total
		// reaches stageNum; stageAddCount then holds the stages before that page. Example: pages
		// of 20 and 25 stages with stage 30 stop on page 1 with stageAddCount 20, returning [1,
		// 10].
		foreach(KeyValuePair<int, StageMapData> pair in LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack)
		{
			stageAddCount += pair.Value.StagePositionXList.Count;

			if(stageNum <= stageAddCount)
			{
				//該当マップのステージ数を除く
				stageAddCount -= pair.Value.StagePositionXList.Count;
				break;
			}
			else
			{
				++ mapIndex;
			}
		}

		// When stageNum exceeds every page, the loop ends past the last page and stageAddCount
		// holds the total. The page clamps to the last one. With pages of 20 and 25, stage 46
		// gives 46 minus (45 minus 24), which is 25: the last page's final slot.
		if( mapIndex >= LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count)
		{
			mapIndex = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack.Count-1;
			stageAddCount -= LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[mapIndex].StagePositionXList.Count - 1;
		}

		int[] mapPackPos = new int[2]{mapIndex, stageNum - stageAddCount};

		return mapPackPos;
	}

    /// <summary>
    /// Returns the cumulative stage count through mapIndex inclusive, which is the global number of
    /// that page's last stage. With pages of 20 and 25, index 1 returns 45.
    /// </summary>
    public int GetMapMaxStageNum(int mapIndex)
	{
		int MapMaxStageNum = 0;
		for(int i=0; i<=mapIndex; i++)
		{
			MapMaxStageNum += LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[i].StagePositionXList.Count;
		}
		return MapMaxStageNum;
	}

	/// <summary>
	/// ステージマップリストアップデート
	/// </summary>
	public void UpdateStageMaplist()
	{
		// Syncs the baseline so the next LoadStageMap does not treat existing clears as new. It
		// then rebuilds pages around the highest playable stage without touching the main UI.
		m_preLastStageNum = ClientDataManager.Instance.LastClearedStage;
		StartCoroutine(SetMapStagePos(ClientDataManager.Instance.MaxPlayAbleStage, true));
	}
	
	
	//ステージマップの装置個数を水平、垂直で位置調整する
	public void SetOrientationMapPos(bool isLandscape, bool isInit)
	{
		float direction = isLandscape ? LandscapeMarginPosY : 0.0f;

		// The input's height limits are switched for the orientation. Outside initialization, the
		// player's icon is re-placed at the highest playable stage.
		m_stageMapInput.setOrientationHeight(isLandscape);

		if(!isInit)
			setMyIconStagePos();
	}

	/// <summary>
	/// ステージマップ入力を有効・無効にする
	/// </summary>
	public void SetStageMapInput(bool enabled)
	{
		m_stageMapInput.enabled = enabled;
	}
	

	/// <summary>
	/// 情報辞書で探したアイコン生成
	/// </summary>
	void setIconsImages()
	{
		// Only the sorting list is cleared. m_mapUserCharIconDict persists, so an icon already
		// made for a stage is updated in place by createMapUserIcon and is not added to the list
		// again.
		m_friendMapUserIconList.Clear();

		//プレゼント箱
		GiftBoxInfo giftBox = ClientDataManager.Instance.GiftBox;

		if(giftBox != null)
		{
			// Gift markers are created only when both the box stage and key stage are non-zero and
			// the box has not expired.
			if(giftBox.GiftBoxStage != 0 && giftBox.KeyStage != 0)
			{
				if(giftBox.ExpiredTime > TimeUtility.ServerBaseUtcNow)
				{
					createGiftBoxIcons(giftBox);
				}
			}
		}


		// Profile情報設定
		if(SPASSNSManager.Instance.MyUserId != null && SPASSNSManager.Instance.MyPicture != null
		   && SPASSNSManager.Instance.IsLogin)
		{
			try
			{
				// Takes the 77 by 77 region at the origin of the profile texture at one pixel per
				// unit. Any exception falls back to the default user sprite.
				m_myIconTrans.Find("MyIcon/IconSprite").GetComponent<SpriteRenderer>().sprite = Sprite.Create(SPASSNSManager.Instance.MyPicture, 
				                                                                     new Rect(0,0,77,77), 
				                                                                     new Vector2(0.5f, 0.5f),
				                                                                     1.0f);
			}
			catch
			{
				m_myIconTrans.Find("MyIcon/IconSprite").GetComponent<SpriteRenderer>().sprite = SpriteManager.Instance.DefaultUserSprite;
			}
		}	

		// Friends情報設定（friendリストを見る）		
		List<FriendInfo> friendInfoList = ClientDataManager.Instance.GetFriendsInfoList();
		if(friendInfoList != null)
		{
			for(int i = 0; i < friendInfoList.Count; i++)
			{
				createMapUserIcon(friendInfoList[i]);
			}
		}

		// manage NPC User
		List<FriendInfo> npcInfoList = NPCManager.Instance.GetNPCList();
		// NPCs pass through the same filters and share the same one-icon-per-stage dictionary as
		// friends.
		for(int i = 0; i < npcInfoList.Count; i++)
		{
			createMapUserIcon(npcInfoList[i]);
		}

		//ユーザーアイコン（Friend + npc） ＝重なりの距離を設定する
		m_friendMapUserIconList.Sort((x,y)=>
		           {
			return x.transform.position.y.CompareTo(y.transform.position.y);
		});
		
		for(int i=0; i<m_friendMapUserIconList.Count; i++)
		{
			m_friendMapUserIconList[i].SetSortingLayer(i);
		}

		// 現在利用中のキャラクターの現在利用中のスキンイメージ設定
		Character currentCharacter = ClientDataManager.Instance.GetCurrentCharacter();
		if(currentCharacter == null)
		{
			return;
		}
		
		// プレファブを探すため
		CharacterData characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(currentCharacter.m_id);

		// ログインする前のMyCharacterアイコンイメージを表示させるため
		GameObject uiPrefab = SpriteManager.Instance.GetCharacterPrefab(currentCharacter.m_id);
		// The prefab is attached under MyIcon/Prefab without keeping its world position, then
		// centred. Character types 7 and 8 are scaled to half size.
		uiPrefab.transform.SetParent(m_myIconTrans.Find("MyIcon/Prefab"), false);
		uiPrefab.transform.localPosition = Vector3.zero;
		if(characterData.type == 7 || characterData.type == 8)
		{
			uiPrefab.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
	}

	/// <summary>
	/// MAPギフト箱関連アイコン生成
	/// </summary>
	/// <param name="giftBox">情報ギフト箱情報.</param>
	void createGiftBoxIcons(GiftBoxInfo giftBox)
	{
		//鍵
		if(giftBox.KeyStage > ClientDataManager.Instance.LastClearedStage)
		{
			// The key marker appears only when the box stage is cleared but the key stage is not.
			// It sits at the stage after KeyStage, the same offset user icons use, and its
			// countdown coroutine is started by name.
			if(giftBox.GiftBoxStage <= ClientDataManager.Instance.LastClearedStage)
			{
				m_giftBoxKeyGo = GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/StageMap/PresentKey"));
				m_giftBoxKeyGo.transform.SetParent(m_mapContollerTrans);
				m_giftBoxKeyGo.transform.localPosition = getStagePos(giftBox.KeyStage + 1);

				StartCoroutine("updateGiftBoxRemainTime");
			}
		}

		//プレゼント箱
		if(giftBox.GiftBoxStage > ClientDataManager.Instance.LastClearedStage)
		{
			// The box marker appears while GiftBoxStage is not yet cleared, placed at the stage
			// after it.
			m_giftBoxGo = GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/StageMap/PresentBox"));
			m_giftBoxGo.transform.SetParent(m_mapContollerTrans);
			m_giftBoxGo.transform.localPosition = getStagePos(giftBox.GiftBoxStage + 1);
		}
	}

	/// <summary>
	/// MAPギフト箱残り時間アップデート
	/// </summary>
	/// <returns>コルーチン</returns>
	IEnumerator updateGiftBoxRemainTime()
	{
		// If the key prefab has no TextMeshPro child, the coroutine ends at once. Otherwise it
		// refreshes the text every 0.1 s while time remains, the main scene is current and the key
		// object still exists.
		TextMeshPro remainTimeText = m_giftBoxKeyGo.GetComponentInChildren<TextMeshPro>();
		TimeSpan timeSpan = ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;

		if(remainTimeText != null)
		{
			while(timeSpan.Ticks > 0 
			      && SceneManager.Instance.CurrentScene == SceneType.kMain
			      && m_giftBoxKeyGo != null)
			{
				timeSpan = ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;
				if(m_uimain != null)
				{
					remainTimeText.text = m_uimain.GetGiftBoxRemainTimeText();
				}
				yield return Yielders.WaitForSeconds(0.1f);
			}
		}
	}
	
	/// <summary>
	/// MAPギフト箱アイコン非表示
	/// </summary>
	public void DisableGiftBoxIcons()
	{
		// The markers are hidden, not destroyed. CheckGiftBox calls this when the box expires.
		if(m_giftBoxGo != null)
		{
			m_giftBoxGo.SetActive(false);
		}
		
		if(m_giftBoxKeyGo != null)
		{
			m_giftBoxKeyGo.SetActive(false);
		}
	}

	/// <summary>
	/// 友達ユーザーアイコン生成を行う
	/// </summary>
	/// <param name="info">情報友達情報.</param>
	void createMapUserIcon(FriendInfo info)
	{
		// 最大プレイ可能ステージを越えた場合、表示しない
		if(info.LastClearStage > StageManager.Instance.TotalStages)
			return;

		// 現在ステージで自分と一致した場合
		if(ClientDataManager.Instance.LastClearedStage == info.LastClearStage)
			return;

		// MaxStageを同時にNPCが存在した場合
		if(ClientDataManager.Instance.LastClearedStage + 1 == StageManager.Instance.TotalStages 
		   && info.LastClearStage == StageManager.Instance.TotalStages)
			return;

		// 現在NPCが自我現象とかMaxStageを同時に存在した場合
		if(ClientDataManager.Instance.LastClearedStage == StageManager.Instance.TotalStages 
		   && info.LastClearStage == StageManager.Instance.TotalStages - 1)
			return;

		//プレゼント箱・鍵があるステージには表示しない
		GiftBoxInfo giftBox = ClientDataManager.Instance.GiftBox;
		// Besides these checks, a friend is skipped when they sit on the player's own cleared
		// stage or in the final-stage overlap cases, and also when they sit on the gift box or key
		// stage.
		if(giftBox != null)
		{
			if(giftBox.GiftBoxStage != 0 && giftBox.KeyStage != 0)
			{
				if( info.LastClearStage == giftBox.GiftBoxStage ||
				   info.LastClearStage == giftBox.KeyStage)
				{
					return;
				}
			}
		}

		MapUserCharIcon genObj = null;
		BPProtocol.CharacterInfo friendCharInfo = null;
		// One icon per cleared stage number. The first friend at a stage creates it at the
		// following stage; later friends reuse it and call SetUsercharIcon again with their own
		// info. On reuse, friendCharInfo stays null, so a data id of 0 is passed.
		if(!m_mapUserCharIconDict.TryGetValue(info.LastClearStage, out genObj))
		{
			//1ステージ　1つのアイコン
			GameObject go = GameObject.Instantiate(ResourceManager.Instance.Load<GameObject>("Prefabs/MapUserCharIcon"));
			go.transform.SetParent(m_mapContollerTrans);
			go.transform.localPosition = getStagePos(info.LastClearStage + 1);
			genObj = go.GetComponent<MapUserCharIcon>();

			//友達の使用キャラクター情報獲得
			friendCharInfo = info.CharacterInfos.Find(x=>x.UID == info.CurrentCharacter);
			// A friend with no character matching CurrentCharacter gets no icon. The new object is
			// destroyed before anything is recorded.
			if(friendCharInfo == null)
			{
				GameObject.Destroy(go);
				return;
			}

			m_mapUserCharIconDict.Add(info.LastClearStage, genObj);
			m_friendMapUserIconList.Add(genObj);
		}

		FBUserInfos fbUserInfo;
		Texture2D profileTexture = null;
		// A friend with a PlatformUID takes the profile texture from FriendsInfoDict. An entry
		// without one is treated as an NPC, and its texture comes from its character.
		if(info.PlatformUID != null)
		{	
			SPASSNSManager.Instance.FriendsInfoDict.TryGetValue(info.PlatformUID, out fbUserInfo);
			profileTexture = fbUserInfo.texture;
		}	
		else
		{
			profileTexture = SpriteManager.Instance.GetNPCProfileTexture(info.CurrentCharacter);
		}

		int dataId = friendCharInfo != null ? friendCharInfo.DataID : 0; 
		genObj.SetUsercharIcon(dataId, info, profileTexture);	
	}

	/// <summary>
	/// MY情報アップデートする場合
	/// </summary>
	public void RefreshMyCharacterImage()
	{
		Character currentCharacter = ClientDataManager.Instance.GetCurrentCharacter();
		if(currentCharacter == null)
		{
			return;
		}
		
		//キャラクターデータ取得
		CharacterData characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(currentCharacter.m_id);

		//現在のキャラクターイメージを削除する
		Transform myIcon = m_myIconTrans.Find("MyIcon/Prefab");
		// Every child under MyIcon/Prefab is destroyed before the new character prefab is
		// attached, using the same placement and half-scale rule as setIconsImages.
		foreach(Transform tf in myIcon)
		{
			GameObject.Destroy(tf.gameObject);
		}
		
		GameObject uiPrefab = SpriteManager.Instance.GetCharacterPrefab(currentCharacter.m_id);
		uiPrefab.transform.SetParent(m_myIconTrans.Find("MyIcon/Prefab"), false);
		uiPrefab.transform.localPosition = Vector3.zero;
		if(characterData.type == 7 || characterData.type == 8)
		{
			uiPrefab.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
	}
	
	/// <summary>
	/// 最後にクリアした最後のステージに基づいてMAPの状態を決定する
	/// </summary>
	/// <param name="stageNum">現在着用しているステージ番号</param>
	public void SetMapBgClearStageInfo(int stageNum)
	{
		int[] mapPos = GetStageMapIndex(stageNum);

		int stagesCount = 0;
		// The open-cloud target resets to page 0 on every call.
		m_openCloudMapIndex = 0;

		// Accumulates page totals while they are at most stageNum. The flag is reassigned for each
		// such page, so it ends true only if stageNum equals a page's cumulative total; the page
		// to open is then the next key. Example with pages of 20 and 25: stage 20 opens page 1,
		// stage 45 opens page 2, stage 21 sets false. A stageNum below the first total leaves the
		// flag as it was.
		foreach(KeyValuePair<int, StageMapData> pair in LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack)
		{
			stagesCount += pair.Value.StagePositionXList.Count;
			
			if(stagesCount <= stageNum)
			{
				//クリアステージがマップの終わりですか？？
				m_isActiveMapOpenAni = (stageNum == stagesCount);
				if(m_isActiveMapOpenAni)
					m_openCloudMapIndex = pair.Key + 1;
			}
			else
			{
				break;
			}
		}
	}
	
	/// <summary>
	/// 現在のステージ番号が属するボーナスステージ
	/// </summary>
	/// <returns>ボーナスステージ番号</returns>
	/// <param name="stageNum">ステージ番号</param>
	private int getBonusStageNum(int stageNum)
	{
		// Returns the key of the first entry whose start-to-end range contains stageNum, or 0 when
		// none does.
		foreach(KeyValuePair<int, BonusStageData> pair in LogicDataManager.Instance.BonusStageDataStorage.BonusStageDataDict)
		{
			if(pair.Value.startStage <= stageNum && pair.Value.endStage >= stageNum)
			{
				return pair.Key;
			}
		}

		return 0;
	}
	
	/// <summary>
	/// ボーナス状態設定
	/// </summary>
	/// <param name="stageNum">現在着るステージ番号リドゥ</param>
	/// <param name="isEnter">入って　払わない</param>
	public void UpdateCurrentBonusStageStarRate(int stageNum, bool isEnter = true)
	{
		// isClear stays true, so the comparison below equals CheckBonusStageStarRate's result.
		bool isClear = true;

		//ステージナンバーによるボーナスの順位獲得
		m_openedBonusStageNum = getBonusStageNum(stageNum);

		// On entry, records whether the bonus stage already meets its star condition. After a
		// story play, m_isOpenBonusStageNow becomes true only if the condition is met now but was
		// not at entry, so the alert fires on that change alone. StartStageMapAni or
		// myIconMoveToEnd consume the flag.
		if(isEnter)
		{
			m_isOpenEnterBonusStage = StageManager.Instance.CheckBonusStageStarRate(getBonusStageNum(stageNum));
		}
		else
		{
			//ストーリーステージをプレイした場合
			if(StageManager.Instance.CurrentStageType == PlayType.kStory)
			{
				//最後に開いたボーナスは開けられても判定する
				m_isOpenBonusStageNow = !m_isOpenEnterBonusStage && isClear == StageManager.Instance.CheckBonusStageStarRate(m_openedBonusStageNum);
			}
		}
	}


	public void GetRewardEvent(BPProtocol.RewardInfo rInfo)
	{

	}
	/// <summary>
	/// ステージポップアップを開く
	/// </summary>
	/// <param name="stageNum">Stage NUM ステージ番号を開く</param>
	/// <param name="pType">Paplay種類</param>
	public void OpenStagePopup(int stageNum = 0, PlayType pType = PlayType.kStory)
	{
		// Pending event rewards take precedence. Their popup opens, the list is nulled so the next
		// call proceeds, and no stage popup opens in this call.
		if( ClientDataManager.Instance.GetEventRewardInfoList != null )
		{
			UIGetRewardPopup geteventpop = (UIGetRewardPopup)UIManager.Instance.Open(UIType.kGetRewardPopup);
			if(geteventpop != null)
			{
				geteventpop.SetGetRewardInfo(ClientDataManager.Instance.GetEventRewardInfoList);
			}
			ClientDataManager.Instance.GetEventRewardInfoList = null;
			return;
		}

		//stageNum入らないstage
		if(stageNum.Equals(0))
		{
			// A stage number of 0 means the highest playable stage.
			stageNum = ClientDataManager.Instance.MaxPlayAbleStage;
		}

		// The popup list is cleared before the current stage is recorded in both managers and the
		// stage popup opens.
		UIManager.Instance.ClearPopUpList();
		ClientDataManager.Instance.CurrentPlayingStage = stageNum;
		StageManager.Instance.SetCurrentStageNum(pType, stageNum);
		UIManager.Instance.Open(UIType.kStagePopup);
	}

	/// <summary>
	/// 開放されたボーナスステージを表示する
	/// </summary>
	/// <returns>コルーチン</returns>
	public IEnumerator OpenBonusStageAlert()
	{
		// Bonus number n is read from page n-1's data and pooled page. Its icon sits at that
		// page's first bonus position plus (n-1) times kMapHeight, so m_openedBonusStageNum must
		// be at least 1. If page n-1 is not pooled, nothing happens.
		StageMapData stageData = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[m_openedBonusStageNum - 1];
		Vector3 desPos = new Vector3(stageData.BonusPrefabXPosList[0], stageData.BonusPrefabYPosList[0] + ((m_openedBonusStageNum - 1) * kMapHeight), 0.0f);
		Vector3 pivotDesPos = m_mapContollerTrans.position;
		
		StageMap bonusStageMap = m_stageMapPool.m_objectPoolList.Find(x => x.StageMapIndex == m_openedBonusStageNum - 1);
		if(bonusStageMap != null)
		{			
			bonusStageMap.BonusStageIcon.PrePlaySetting();
			
			// The pivot target is clamped to the range -MaxHeight to MinHeight.
			pivotDesPos.y = -desPos.y;
			if(pivotDesPos.y < -m_stageMapInput.MaxHeight)
			{
				pivotDesPos.y = -m_stageMapInput.MaxHeight;
			}
			else if(pivotDesPos.y > m_stageMapInput.MinHeight)
			{
				pivotDesPos.y = m_stageMapInput.MinHeight;
			}
			
			// Touch stays blocked through the 0.3 s pan and the 1.5 s icon animation.
			UIManager.Instance.TouchDisable();
			//stage map point
			yield return StartCoroutine(stagePositionMove(m_mapContollerTrans, m_mapContollerTrans.localPosition, pivotDesPos, 0.3f));
			//ステージボーナス画像アニメーション
			bonusStageMap.BonusStageIcon.PlayOpenBonusAnimation();
			
			yield return Yielders.WaitForSeconds(1.5f);
			
			UIManager.Instance.TouchEnable();

			// After the animation, the chest and gift popups take priority. Otherwise the bonus
			// stage is set as the current stage, its reward info is filled and the stage popup
			// opens.
			if(CheckCashChestGet())
			{
				yield break;
			}

			if(CheckCachChesetFull())
			{
				yield break;
			}
			
			if(CheckGiftBox())
			{
				yield break;
			}
			
			StageManager.Instance.SetCurrentStageNum(PlayType.kBonusOpen, m_openedBonusStageNum);

			UIReward uiReward = (UIReward)UIManager.Instance.GetUI(UIType.kReward);
			if(uiReward != null)
			{
				uiReward.setRewardInfo(m_openedBonusStageNum, PlayType.kBonusOpen);
			}

			UIManager.Instance.Open(UIType.kStagePopup);
		}
	}
	

	/// <summary>
	/// スプライトローディング
	/// </summary>
	/// <returns>コルーチン</returns>
	/// <param name="stageMapIndex">ロードするページ番号上、開く</param>
	/// <param name="fileName">ファイル名</param>
	/// <param name="renerer">レンダー（設定スプライト）を使用した</param>
	/// <param name="isScrollLoad">隠密ロード有効値</param>
	public IEnumerator LoadBgSprite(int stageMapIndex, string fileName, SpriteRenderer renerer = null, bool isScrollLoad = true)
	{
		// On normal-memory devices, scroll loads start without waiting, so the caller continues at
		// once. Low-memory devices and non-scroll loads turn off input translation and wait for
		// the sprite.
		if(isScrollLoad && !TMonoSingleton<SystemManager>.Instance.IsLowMemoryDevice)
		{
			//プリローディング
			StartCoroutine(loadSprite(stageMapIndex, fileName, renerer, isScrollLoad));
		}
		else
		{
			//touchを遮断する
			m_stageMapInput.SetTranslating(false);

			yield return StartCoroutine(loadSprite(stageMapIndex, fileName, renerer, isScrollLoad));
		}
	}

	//start loading image
	private IEnumerator loadSprite(int stageMapIndex, string fileName, SpriteRenderer renderer, bool isScrollLoad = true)
	{
		// Lower-cased because it forms both the bundle path and the asset name. Loads run one at a
		// time: each waits a frame at a time while m_isLoadingMap is set. The flag is set with no
		// yield between the check and the assignment, so two loads cannot both pass.
		fileName = fileName.ToLower();

		//今ローディング中の場合、待機する
		while(m_isLoadingMap)
		{
			yield return null;
		}
		
		//現在ローディング中
		m_isLoadingMap = true;

		string filePath = null;
		// On Android, streaming assets are read from inside the app package via a jar:file URL;
		// elsewhere a file URL under streamingAssetsPath is used. In both cases the file lives
		// under BG.
		if(Application.platform == RuntimePlatform.Android)
		{
			filePath = "jar:file://" + Application.dataPath + "!/assets/" + string.Format("BG/{0}", fileName);
		}
		else
		{
			filePath = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, string.Format("BG/{0}", fileName));
		}
		
		// Each file is loaded as an AssetBundle that holds a sprite with the same name as the
		// file.
		WWW localFile = new WWW(filePath);
		yield return localFile;

		// Normal-memory scroll loads extract the sprite asynchronously; other loads extract it
		// synchronously in one step.
		if(isScrollLoad && !TMonoSingleton<SystemManager>.Instance.IsLowMemoryDevice)
		{
			AssetBundleRequest request = localFile.assetBundle.LoadAssetAsync<Sprite>(fileName);
			yield return request;
			
			if(renderer != null)
			{
				renderer.sprite = request.asset as Sprite;
			}
		}
		else
		{
			Sprite sp = localFile.assetBundle.LoadAsset<Sprite>(fileName);
			if(renderer != null)
			{
				renderer.sprite = sp;
			}
		}

		// Unload(false) releases the bundle but keeps the loaded sprite. The flag is cleared last
		// so the next waiting load can start.
		localFile.assetBundle.Unload(false);
		localFile.Dispose();
		
		m_isLoadingMap = false;
	}

	/// <summary>
	/// メモリージャンク最適化
	/// </summary>
	/// <returns>コルーチン</returns>
	IEnumerator unloadMemory()
	{
		// One frame passes before Resources.UnloadUnusedAssets starts, and the coroutine then
		// polls each frame until it is done.
		yield return null;
		AsyncOperation unloader = Resources.UnloadUnusedAssets();
		while( !unloader.isDone )
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// チュートリアルオブジェクトをクリックした場合
	/// </summary>
	public void TutorialObjectClick()
	{
		m_stageMapInput.ExtraInput();
	}
	
	/// <summary>
	/// ステージ位置にマップを動かす
	/// </summary>
	/// <param name="stageNum">移動したいステージ（チャック対象）</param>
	public void MoveMapStageIcon(int stageNum)
	{
		// Pans the pivot so the stage's y reaches the origin, clamped to -MaxHeight and MinHeight,
		// over 0.3 s.
		Vector3 desVec = getStagePos(stageNum);
		Vector3 desMapPos = m_mapContollerTrans.position;
		desMapPos.y = -desVec.y;

		if(desMapPos.y < -m_stageMapInput.MaxHeight)
		{
			desMapPos.y = -m_stageMapInput.MaxHeight;
		}
		else if(desMapPos.y > m_stageMapInput.MinHeight)
		{
			desMapPos.y = m_stageMapInput.MinHeight;
		}

		StartCoroutine(stagePositionMove(m_mapContollerTrans, m_mapContollerTrans.localPosition, desMapPos, 0.3f));
	}

	/// <summary>
	/// マップ位置の移動をします
	/// </summary>
	/// <param name="moveObjectTransform">移動マップTransform.</param>
	/// <param name="startPos">移動して開始位置.</param>
	/// <param name="endPos">移動終了位置.</param>
	/// <param name="limitTime">掛かる時間.</param>
	IEnumerator stagePositionMove(Transform moveObjectTransform, Vector3 startPos, Vector3 endPos, float limitTime)
	{
		// Each frame sets the position by elapsed time divided by limitTime. Lerp clamps that
		// ratio to 1, so the final frame lands on endPos. Every frame also reports the depth to
		// SetTranslateStageMap so pages load during the pan.
		float elapsedTime = 0.0f;
		
		while(true)
		{
			yield return null;
			
			elapsedTime += Time.deltaTime;
			
			moveObjectTransform.localPosition = Vector3.Lerp(startPos, endPos, elapsedTime / limitTime);
			PelbeLor.Library.TMonoSingleton<StageMapManager>.Instance.SetTranslateStageMap(-moveObjectTransform.localPosition.y);
			
			if(elapsedTime >= limitTime)
			{
				elapsedTime = 0.0f;
				break;
			}
		}
	}

	/// <summary>
	/// 初回起動時のポップアップイベントを表示する
	/// </summary>
	private IEnumerator showFristRuntimePopupEvents()
	{
		// Notices show only when the event popup has not already been shown; the attendance popup
		// always runs next.
		if(!EventPopupManager.Instance.IsShowEvent)
		{
			//お知らせ
			yield return StartCoroutine(EventPopupManager.Instance.displayNoticePopups());
		}

		//出席ポップアップ
		yield return StartCoroutine(AttendanceManager.Instance.AutoDisplayAtttendPopup());

		// The heart check runs once per runtime, because the flag is cleared before it.
		if(SPASSNSManager.Instance.IsLogin && m_isShowAbleSendHeartPopup)
		{
			List<FriendInfo> fInfos = ClientDataManager.Instance.GetFriendsInfoList();
			//ハート送信ポップアップを開く場合
			m_isShowAbleSendHeartPopup = false;

			if(fInfos != null && fInfos.Count > 0)
			{
				bool isAllExists = true;
				for(int i = 0; i < fInfos.Count; i++)
				{
					// Stops at the first friend missing from LifeSendFriendInfos; the heart popup
					// opens when any friend is missing. The coroutine then waits until no popup is
					// open.
					isAllExists = ClientDataManager.Instance.LifeSendInfo.LifeSendFriendInfos.Exists(x => x.UID == fInfos[i].UID);
					if(!isAllExists)
						break;
				}

				if(isAllExists == false)
				{
					UIHeart heart = (UIHeart)UIManager.Instance.Open(UIType.kHeart);
					if(heart != null)
					{
						heart.SetInfo(false);
					}
				}

				while(UIManager.Instance.IsPopupOpened())
				{
					yield return null;
				}
			}
		}

		// After the chain, the tutorial, the cash chest obtained popup or the gift box popup
		// follow, in that order.
		if(TutorialMananger.Instance.CheckTutorial(ClientDataManager.Instance.MaxPlayAbleStage, Tutorial.CheckType.kBeforeStagePopup))
		{
			TutorialMananger.Instance.ShowTutorial();
		}
		else if(CheckCashChestGet())
		{
			UIManager.Instance.TouchEnable();
			yield break;
		}
		else if(CheckGiftBox())
		{
			UIManager.Instance.TouchEnable();
			yield break;
		}
	}

	/// <summary>
	/// 初回起動フラグをリセットする
	/// </summary>
	public void ResetFirstRuntime()
	{
		// The next StartStageMapAni will run the first-runtime popup chain again.
		m_firstRuntime = true;
	}

	/// <summary>
	/// キャッシュチェスト情報チェック
	/// </summary>
	public bool CheckCashChestGet()
	{
		// Fires once, when LastClearedStage reaches CashChestMinStage and the chest has not been
		// shown. It marks the chest as shown and refreshes the main UI's chest display. A true
		// result tells callers to stop choosing popups.
		if(!UserManager.Instance.IsShowCashChest() && ClientDataManager.Instance.LastClearedStage >= LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMinStage)
		{
			UISpecialRewardPopup uiSpecialRewardPopup = (UISpecialRewardPopup)UIManager.Instance.Open(UIType.kSpecialRewardPopup);
			uiSpecialRewardPopup.SetInfo(UISpecialRewardPopup.popupType.kGetCashChest);
			UserManager.Instance.SetShowCashChest();
			UIMainState uiMainState = (UIMainState)UIManager.Instance.GetUI(UIType.kMainState);
			if(uiMainState != null)
			{
				uiMainState.UpdateCachChest();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// キャッシュチェスト満タンチェック
	/// </summary>
	public bool CheckCachChesetFull()
	{
		// True when the chest equals CashChestMaxCash, differs from PreCashChest, and this popup
		// has not been shown yet. Both the flag and the true result depend only on finding the
		// image popup. The popup is filled and opened only if the sprites and special reward popup
		// also exist.
		if(ClientDataManager.Instance.CashChest == LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash
		      && ClientDataManager.Instance.CashChest != ClientDataManager.Instance.PreCashChest
		      && !isShowCachChestFullPopup)
		{
			UIImageMessagetPopup uiImageMessagetPopup = (UIImageMessagetPopup)UIManager.Instance.GetUI(UIType.kImageMessagePopup);
			if(uiImageMessagetPopup != null)
			
			{
				isShowCachChestFullPopup = true;
				string title = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_title");
				string message = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_description_buynow");
				string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("jewelbox_ui_butten_goshop");
				
				UIMainSprites uiMainSprites = ((UIMainState)UIManager.Instance.GetUI(UIType.kMainState)).UIMainSprites;
				UISpecialRewardPopup uiSpecialRewardPopup = (UISpecialRewardPopup)UIManager.Instance.GetUI(UIType.kSpecialRewardPopup);
				if(uiMainSprites != null && uiSpecialRewardPopup != null)
				{
					// The popup's button opens the special reward popup in open-chest mode and
					// enables its gift box check.
					uiImageMessagetPopup.SetInfo(title, uiMainSprites.CachChestSprite, message, buttonMessage, false, true, ()=>
			           											{uiSpecialRewardPopup.SetInfo(UISpecialRewardPopup.popupType.kOpenCashChest);
						uiSpecialRewardPopup.Open();
						uiSpecialRewardPopup.EnableCheckGiftBox();});
					uiImageMessagetPopup.Open();
				}

				return true;
			}		
		}
		return false;
	}

	/// <summary>
	/// ギフトボックス情報チェック（ストーリーモード）
	/// </summary>
	public bool CheckGiftBox()
	{
		// While the box is live, it acts only after a max-stage clear: the get-present popup when
		// the box stage was just cleared, otherwise a one-time appear popup. Once expired, a
		// pending reward after a max clear opens the open-box popup. Otherwise the first expiry
		// check flips the flags and hides the markers.
		if(ClientDataManager.Instance.GiftBox != null)
		{
			if((ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow).Ticks > 0)
			{
				if(isMaxAbleStageClear)
				{
					//ギフトボックス出現
					if(ClientDataManager.Instance.GiftBox.GiftBoxStage == ClientDataManager.Instance.LastClearedStage)
					{
						//出現演出終了してギフトボックス報酬
						UISpecialRewardPopup uiSpecialRewardPopup = (UISpecialRewardPopup)UIManager.Instance.Open(UIType.kSpecialRewardPopup);
						uiSpecialRewardPopup.SetInfo(UISpecialRewardPopup.popupType.kGetPresentBox);
						return true;
					}

					if(!UserManager.Instance.IsShowGiftBoxAppear())
					{
						//最大解放ステージクリアと同時にプレゼント箱活性化状態になる
						UserManager.Instance.SetShowGiftBoxAppear(true);
						UserManager.Instance.SetShowGiftBoxDisAppear(false);

						UISpecialRewardPopup uiSpecialRewardPopup = (UISpecialRewardPopup)UIManager.Instance.Open(UIType.kSpecialRewardPopup);
						uiSpecialRewardPopup.SetInfo(UISpecialRewardPopup.popupType.kAppearPresentBox);
						return true;
					}
				}
			}	
			else
			{
				//プレゼント箱の報酬がある場合、表示する
				if(isMaxAbleStageClear && ClientDataManager.Instance.GiftBoxReward != null)
				{
					UISpecialRewardPopup uiSpecialRewardPopup = (UISpecialRewardPopup)UIManager.Instance.Open(UIType.kSpecialRewardPopup);
					uiSpecialRewardPopup.SetInfo(UISpecialRewardPopup.popupType.kOpenPresentBox);
					UserManager.Instance.SetShowGiftBoxDisAppear(true);
					UserManager.Instance.SetShowGiftBoxAppear(false);
					return true;
				}

				if(!UserManager.Instance.IsShowGiftBoxDisappear())
				{
					//プレゼント箱消滅ポップアップ
					UserManager.Instance.SetShowGiftBoxDisAppear(true);
					UserManager.Instance.SetShowGiftBoxAppear(false);

					DisableGiftBoxIcons();

					// While the box stage is non-zero and less than GiftBoxDelayTime hours have
					// passed since expiry, the lost-key message is shown. Otherwise the method
					// falls through and returns false.
					if(ClientDataManager.Instance.GiftBox.GiftBoxStage != 0)
					{
						// ギフトボックスがMAPに残っている場合
						if(ClientDataManager.Instance.GiftBox.ExpiredTime.AddHours(LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData.GiftBoxDelayTime) > TimeUtility.ServerBaseUtcNow)
						{
							string title = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_title");
							string message = LogicDataManager.Instance.StringBagStorage.GetString("giftbox_ui_description_lostkey");
							string buttonMessage = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");

							UIMainSprites uiMainSprites = ((UIMainState)UIManager.Instance.GetUI(UIType.kMainState)).UIMainSprites;
							UIImageMessagetPopup uiImageMessagetPopup = (UIImageMessagetPopup)UIManager.Instance.GetUI(UIType.kImageMessagePopup);
							if(uiMainSprites != null && uiImageMessagetPopup != null)
							{
								uiImageMessagetPopup.SetInfo(title, uiMainSprites.PresentKeySprite, message, buttonMessage);
								uiImageMessagetPopup.Open();
							}
							return true;
						}
					}
				}
			}
		}
		return false;
	}
}
