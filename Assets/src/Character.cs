/*
 * Wraps a character's skill. SetSkill resolves the skill from the character and skill tables using
 * the character's ID, and both MatchProgress overloads forward matched-tile information to it. The
 * overloads do nothing until SetSkill has found a skill.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library;
using BPCore.Logic;

/// <summary>
/// 캐릭터 별 Skill. UI관련된것이 아예 없다!
/// </summary>
public class Character
{
	public int m_id;
	public string m_uid;
	Skill m_skill;

	public Character()
	{

	}

	public Skill Skill
	{
		get
		{
			return m_skill;
		}
	}

    /// <summary>
    /// An existing skill is reset rather than looked up again. Otherwise, an ID missing from the
    /// character table leaves the skill null, and null is returned.
    /// </summary>
    public Skill SetSkill()
    {
        if (null != m_skill)
        {
            m_skill.Reset();
        }
        else
        {
            CharacterData characterData = null;
            LogicDataManager.Instance.CharacterDataStorage.CharacterDataDict.TryGetValue(m_id, out characterData);
            if (characterData != null)
            {
                m_skill = LogicDataManager.Instance.SkillDataStorage.GetSkill(characterData.skill);
            }
        }

        return m_skill;
    }

	public void MatchProgress(List<Tile> matchedTiles)
	{
		if (m_skill == null)
		{
			return;
		}

		m_skill.MatchProgress(matchedTiles);
	}

	public void MatchProgress(TileKind kind, TileColorInfo color, int matchedCount)
	{
		if (m_skill == null)
		{
			return;
		}

		m_skill.MatchProgress(kind, color, matchedCount);
	}
}
