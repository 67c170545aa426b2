using System.Collections.Generic;
using UnityEngine;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// Hands out the game's pictures: characters, profile pictures, skill, grade, item, price and
/// reward icons, and the mission icons by name, each loaded from its place under Resources.
/// </summary>
public class SpriteManager : TMonoSingleton<SpriteManager>
{
	private const string m_kCharacterPrefabPath = "Prefabs/Character/{0}";
	private const string m_kCharacterSpritePath = "Sprites/Character/{0}";
	private const string m_kNPCProfilePath = "Textures/NPC/{0}";
	private const string m_kSkillSpritePath = "Sprites/Skill/{0}";
	private const string m_kSkillBGSpritePath = "Sprites/SkillBG/{0}";
	private const string m_kGradeSpritePath = "Sprites/Grade/{0}";
	private const string m_kClearTileSpritePath = "Sprites/ClearTile/{0}";
	private const string m_kItemSpritePath = "Sprites/Item/{0}";
	private const string m_kPriceSpritePath = "Sprites/Price/{0}";
	private const string m_kRewardSpritePath = "Sprites/Reward/{0}";
	private const string m_kRewardBigSpritePath = "Sprites/Reward/Big/{0}";
	private const string m_kRouletteSpritePath = "Sprites/Roulette/{0}";
	private const string m_kMissionSpritePath = "Sprites/Mission/{0}";

	private Texture2D m_defaultUserTexture;
	private Sprite m_defaultUserSprite;
	private Sprite m_dailyRewardItemGold;
	private Sprite m_dailyRewardItemDiamond;
	private Sprite m_dailyRewardItemApple;
	private Dictionary<string, Sprite> m_missionSpriteDict = new Dictionary<string, Sprite>();

	public Texture2D DefaultUserTexture { get { return m_defaultUserTexture; } }
	public Sprite DefaultUserSprite { get { return m_defaultUserSprite; } }
	public Sprite DailyRewardItemGold { get { return m_dailyRewardItemGold; } }
	public Sprite DailyRewardItemDiamond { get { return m_dailyRewardItemDiamond; } }
	public Sprite DailyRewardItemApple { get { return m_dailyRewardItemApple; } }

	/// <summary>
	/// Mission and achievement icons by their table name.
	/// </summary>
	public Dictionary<string, Sprite> MissionSpriteDict { get { return m_missionSpriteDict; } }

	public override void Initialize()
	{
		SetSprites();
	}

	/// <summary>
	/// Loads the fixed pictures and the icon of every achievement in the table.
	/// </summary>
	public void SetSprites()
	{
		m_defaultUserTexture = load<Texture2D>("Textures/DefaultUser");
		m_defaultUserSprite = load<Sprite>("Sprites/DefaultUser");
		m_dailyRewardItemGold = load<Sprite>("Sprites/DailyReward/Gold");
		m_dailyRewardItemDiamond = load<Sprite>("Sprites/DailyReward/Diamond");
		m_dailyRewardItemApple = load<Sprite>("Sprites/DailyReward/Apple");

		m_missionSpriteDict.Clear();
		foreach (AchievementData data in TMonoSingleton<LogicDataManager>.Instance.AchievementDataStorage.AchievementDataDict.Values)
		{
			m_missionSpriteDict[data.icon] = load<Sprite>(string.Format(m_kMissionSpritePath, data.icon));
		}
	}

	/// <summary>
	/// A new instance of the character's prefab, which the caller places and destroys; null when
	/// the game has no prefab for it.
	/// </summary>
	public GameObject GetCharacterPrefab(int id)
	{
		GameObject prefab = load<GameObject>(string.Format(m_kCharacterPrefabPath, id));
		return prefab == null ? null : Instantiate(prefab);
	}

	public Sprite GetCharacterSprite(int id)
	{
		return load<Sprite>(string.Format(m_kCharacterSpritePath, id));
	}

	/// <summary>
	/// An NPC's profile picture by the NPC's name; the default picture when it has none.
	/// </summary>
	public Texture2D GetNPCProfileTexture(string npcName)
	{
		Texture2D texture = load<Texture2D>(string.Format(m_kNPCProfilePath, npcName));
		return texture == null ? m_defaultUserTexture : texture;
	}

	/// <summary>
	/// The skill's icon; none (null) for an empty name, which clears the icon.
	/// </summary>
	public Sprite GetSkillSprite(string skillIcon)
	{
		return string.IsNullOrEmpty(skillIcon) ? null : load<Sprite>(string.Format(m_kSkillSpritePath, skillIcon));
	}

	public Sprite GetSkillBGSprite(InvokeType invokeType)
	{
		return load<Sprite>(string.Format(m_kSkillBGSpritePath, invokeType));
	}

	public Sprite GetGradeIconSprite(int grade)
	{
		return load<Sprite>(string.Format(m_kGradeSpritePath, grade));
	}

	/// <summary>
	/// The icon of a stage goal, by the goal's tile kind.
	/// </summary>
	public Sprite GetClearTileSprite(int tileKind)
	{
		return load<Sprite>(string.Format(m_kClearTileSpritePath, tileKind));
	}

	public Sprite GetItemSprite(IngameItemType itemType)
	{
		return load<Sprite>(string.Format(m_kItemSpritePath, (int)itemType));
	}

	/// <summary>
	/// The icon of a currency (a CurrencyType value).
	/// </summary>
	public Sprite GetPriceTypeSprite(int priceType)
	{
		return load<Sprite>(string.Format(m_kPriceSpritePath, priceType));
	}

	/// <summary>
	/// A reward's icon: the item's or the character's own, else the icon of its kind, in the big
	/// form when isBig.
	/// </summary>
	public Sprite GetRewardSprite(RewardType rewardType, int rewardId, bool isBig)
	{
		Sprite sprite = getRewardTargetSprite(rewardType, rewardId);
		if (sprite != null)
		{
			return sprite;
		}
		return load<Sprite>(string.Format(isBig ? m_kRewardBigSpritePath : m_kRewardSpritePath, (int)rewardType));
	}

	/// <summary>
	/// A reward's icon on the daily roulette: the item's or the character's own, else the
	/// roulette icon of its kind.
	/// </summary>
	public Sprite GetRouletteRewardSprite(RewardType rewardType, int rewardId)
	{
		Sprite sprite = getRewardTargetSprite(rewardType, rewardId);
		if (sprite != null)
		{
			return sprite;
		}
		return load<Sprite>(string.Format(m_kRouletteSpritePath, (int)rewardType));
	}

	private Sprite getRewardTargetSprite(RewardType rewardType, int rewardId)
	{
		switch (rewardType)
		{
			case RewardType.kItem:
				return GetItemSprite((IngameItemType)rewardId);
			case RewardType.kCharacterFull:
			case RewardType.kCharacterPiece:
				return GetCharacterSprite(rewardId);
			default:
				return null;
		}
	}

	private T load<T>(string path) where T : Object
	{
		return TMonoSingleton<ResourceManager>.Instance.Load<T>(path);
	}
}
