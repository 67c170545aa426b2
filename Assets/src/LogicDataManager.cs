/*
 * Owns one instance of each of nineteen game data storages and hands them out through read-only
 * properties. Initialize, an override of the TMonoSingleton base, only calls LoadLogicData, which
 * builds every storage from a string.Empty argument and then sets m_isLoaded so that later calls
 * return at once. Destroy clears just that flag, so the next LoadLogicData call replaces all
 * nineteen storages with new objects, while references taken earlier keep pointing at the old
 * ones.
 */
using PelbeLor.Library;
using BPCore.Logic;

/// <summary>
/// Holds the game's data tables (plists under Resources/LogicData/). Creating it loads them.
/// </summary>
public class LogicDataManager : TMonoSingleton<LogicDataManager>
{
	/// <summary>
	/// Load guard: becomes true only after the last storage is built, and goes back to false only
	/// in Destroy.
	/// </summary>
	private bool m_isLoaded = false;

	/// <summary>
	/// These fields are null until LoadLogicData first runs, so a property read before Initialize
	/// returns null rather than loading anything.
	/// </summary>
	private StringBagStorage m_stringBagStorage;
	private GameConstantsDataStorage m_gameConstantsDataStorage;
	private StageMapDataStorage m_stageMapDataStorage;
	private BonusStageDataStorage m_bonusStageDataStorage;
	private RankingMapDataStorage m_rankingMapDataStorage;
	private EventMapDataStorage m_eventMapDataStorage;
	private WeekendMapDataStorage m_weekendMapDataStorage;
	private CharacterDataStorage m_characterDataStorage;
	private SkillDataStorage m_skillDataStorage;
	private CharacterCombineDataStorage m_characterCombineDataStorage;
	private CharacterCollectionDataStorage m_characterCollectionDataStorage;
	private ItemInfoDataStorage m_itemInfoDataStorage;
	private IAPDataStorage m_iapDataStorage;
	private GachaStockDataStorage m_gachaStockDataStorage;
	private AchievementDataStorage m_achievementDataStorage;
	private ADPolicyDataStorage m_adPolicyDataStorage;
	private MissionDataStorage m_missionDataStorage;
	private NPCDataStorage m_npcDataStorage;
	private TutorialDataStorage m_tutorialDataStorage;

	/// <summary>
	/// The getters return whatever the field holds at the moment of the call; they never trigger a
	/// load, and after Destroy and a reload they return the new instances.
	/// </summary>
	public StringBagStorage StringBagStorage { get { return m_stringBagStorage; } }
	public GameConstantsDataStorage GameConstantsDataStorage { get { return m_gameConstantsDataStorage; } }
	public StageMapDataStorage StageMapDataStorage { get { return m_stageMapDataStorage; } }
	public BonusStageDataStorage BonusStageDataStorage { get { return m_bonusStageDataStorage; } }
	public RankingMapDataStorage RankingMapDataStorage { get { return m_rankingMapDataStorage; } }
	public EventMapDataStorage EventMapDataStorage { get { return m_eventMapDataStorage; } }
	public WeekendMapDataStorage WeekendMapDataStorage { get { return m_weekendMapDataStorage; } }
	public CharacterDataStorage CharacterDataStorage { get { return m_characterDataStorage; } }
	public SkillDataStorage SkillDataStorage { get { return m_skillDataStorage; } }
	public CharacterCombineDataStorage CharacterCombineDataStorage { get { return m_characterCombineDataStorage; } }
	public CharacterCollectionDataStorage CharacterCollectionDataStorage { get { return m_characterCollectionDataStorage; } }
	public ItemInfoDataStorage ItemInfoDataStorage { get { return m_itemInfoDataStorage; } }
	public IAPDataStorage IAPDataStorage { get { return m_iapDataStorage; } }
	public GachaStockDataStorage GachaStockDataStorage { get { return m_gachaStockDataStorage; } }
	public AchievementDataStorage AchievementDataStorage { get { return m_achievementDataStorage; } }
	public ADPolicyDataStorage ADPolicyDataStorage { get { return m_adPolicyDataStorage; } }
	public MissionDataStorage MissionDataStorage { get { return m_missionDataStorage; } }
	public NPCDataStorage NPCDataStorage { get { return m_npcDataStorage; } }
	public TutorialDataStorage TutorialDataStorage { get { return m_tutorialDataStorage; } }

	public override void Initialize()
	{
		LoadLogicData();
	}

	/// <summary>
	/// Only the flag is reset: the storage fields stay set and readable, and they are replaced on
	/// the next LoadLogicData.
	/// </summary>
	public override void Destroy()
	{
		m_isLoaded = false;
	}

	/// <summary>
	/// Reads every table. Tables are read once; a second call keeps the loaded ones, so
	/// records handed out earlier stay the same objects.
	/// </summary>
	public void LoadLogicData()
	{
		// With the flag set, nothing is rebuilt and the existing storages are kept; after Destroy
		// the flag is false and the method goes on to build a fresh set.
		if (m_isLoaded) {
			return;
		}

		// Storages are built one after another in this fixed order, each from the same
		// string.Empty argument. If a constructor throws, the fields before it hold new objects,
		// the rest keep their earlier values and m_isLoaded stays false, so the next call rebuilds
		// from the first storage again.
		m_stringBagStorage = new StringBagStorage(string.Empty);
		m_gameConstantsDataStorage = new GameConstantsDataStorage(string.Empty);
		m_stageMapDataStorage = new StageMapDataStorage(string.Empty);
		m_bonusStageDataStorage = new BonusStageDataStorage(string.Empty);
		m_rankingMapDataStorage = new RankingMapDataStorage(string.Empty);
		m_eventMapDataStorage = new EventMapDataStorage(string.Empty);
		m_weekendMapDataStorage = new WeekendMapDataStorage(string.Empty);
		m_characterDataStorage = new CharacterDataStorage(string.Empty);
		m_skillDataStorage = new SkillDataStorage(string.Empty);
		m_characterCombineDataStorage = new CharacterCombineDataStorage(string.Empty);
		m_characterCollectionDataStorage = new CharacterCollectionDataStorage(string.Empty);
		m_itemInfoDataStorage = new ItemInfoDataStorage(string.Empty);
		m_iapDataStorage = new IAPDataStorage(string.Empty);
		m_gachaStockDataStorage = new GachaStockDataStorage(string.Empty);
		m_achievementDataStorage = new AchievementDataStorage(string.Empty);
		m_adPolicyDataStorage = new ADPolicyDataStorage(string.Empty);
		m_missionDataStorage = new MissionDataStorage(string.Empty);
		m_npcDataStorage = new NPCDataStorage(string.Empty);
		m_tutorialDataStorage = new TutorialDataStorage(string.Empty);

		// Set last, so a load interrupted by an exception is never marked complete.
		m_isLoaded = true;
	}
}
