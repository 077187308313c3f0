/*
 * Wraps one SectionModel and answers questions about the section by reading its table or by
 * scanning its level controllers in GlobalGameManager's level factory. The section's first level
 * is keyed as the section key plus "_0", and that level decides whether the section counts as
 * unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SectionModelController
{
	public SectionModel model
	{
		get;
		set;
	}

	public void Init()
	{
		model = new SectionModel();
	}

	public int getSectionReward()
	{
		return (int)model.hashtable["MoneyReward"];
	}

	public string getName()
	{
		return (string)model.hashtable["Name"];
	}

	public int getSectionCost()
	{
		return int.Parse((string)model.hashtable["levelCost"]);
	}

	public string getRewardItem()
	{
		if (model.hashtable.ContainsKey("ItemReward"))
		{
			return (string)model.hashtable["ItemReward"];
		}
		return null;
	}

	/// <summary>
	/// Returns true as soon as any level in the section is unlocked; a section with no levels is
	/// closed.
	/// </summary>
	public bool isSectionOpen()
	{
		List<LevelModelController> allLevelsForSection = Singleton<GlobalGameManager>.Instance.levelFactory.getAllLevelsForSection(model.sectionKey);
		foreach (LevelModelController item in allLevelsForSection)
		{
			if (item.getIfUnlocked())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true only if every level is won, so a section with no levels counts as won.
	/// </summary>
	public bool isSectionWon()
	{
		List<LevelModelController> allLevelsForSection = Singleton<GlobalGameManager>.Instance.levelFactory.getAllLevelsForSection(model.sectionKey);
		foreach (LevelModelController item in allLevelsForSection)
		{
			if (!item.getIfWon())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the first level, in factory order, that is unlocked but not won, or null.
	/// </summary>
	public string getUnlockedAndNotWonLevelKeyForSection()
	{
		List<LevelModelController> allLevelsForSection = Singleton<GlobalGameManager>.Instance.levelFactory.getAllLevelsForSection(model.sectionKey);
		foreach (LevelModelController item in allLevelsForSection)
		{
			if (item.getIfUnlocked() && !item.getIfWon())
			{
				return item.getKey();
			}
		}
		return null;
	}

	public string getUnlockedAndWonLevelKeyForSection()
	{
		List<LevelModelController> allLevelsForSection = Singleton<GlobalGameManager>.Instance.levelFactory.getAllLevelsForSection(model.sectionKey);
		foreach (LevelModelController item in allLevelsForSection)
		{
			if (item.getIfUnlocked() && item.getIfWon())
			{
				return item.getKey();
			}
		}
		return null;
	}

	public string getArtThumbName()
	{
		if (model.hashtable.ContainsKey("ArtThumbName"))
		{
			return (string)model.hashtable["ArtThumbName"];
		}
		return null;
	}

	public string getItemKey()
	{
		string result = null;
		if (model.hashtable.ContainsKey("ItemReq"))
		{
			result = (string)HashTableDB.getValueForKey(model.hashtable, "ItemReq");
		}
		return result;
	}

	/// <summary>
	/// "IconPos" holds "x,y,z", and x and y are shifted by 950 and 550, so "10,20,0" gives (960,
	/// 570, 0). Fewer than three parts throws.
	/// </summary>
	public Vector3 getIconPosition()
	{
		string iconPosText = (string)model.hashtable["IconPos"];
		string[] coords = iconPosText.Split(',');
		return new Vector3(float.Parse(coords[0]) + 950f, float.Parse(coords[1]) + 550f, float.Parse(coords[2]));
	}

	public string getKey()
	{
		return model.sectionKey;
	}

	public string getSectionNumber()
	{
		return model.sectionKey;
	}

	public bool getIfUnlocked()
	{
		return Singleton<GlobalGameManager>.Instance.levelFactory.getLevelControllerByKey(model.sectionKey + "_0").getIfUnlocked();
	}

	public void unlockThisLevel()
	{
		// Writes the state table only; the level controller's isUnlocked flag stays as it is until
		// the next load.
		Singleton<GlobalGameManager>.Instance.gameStateController.unlockThisLevel(model.sectionKey + "_0");
	}
}
