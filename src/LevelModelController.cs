/// <summary>
/// Wraps one LevelModel and reads its typed settings from the model's hashtable, parsing numeric
/// strings with int.Parse. The unlock and win methods change the in-memory model and then persist
/// the change through GameStateController, so the two stay in step for the session.
/// </summary>
public class LevelModelController
{
	public LevelModel model
	{
		get;
		set;
	}

	public void Init()
	{
		model = new LevelModel();
	}

	public string getLevelToUnlock()
	{
		return (string)model.hashtable["levelNextUnlock"];
	}

	public int getLevelReward()
	{
		return int.Parse((string)model.hashtable["levelReward"]);
	}

	public int getXpReward()
	{
		return int.Parse((string)model.hashtable["levelXp"]);
	}

	public int getLevelCost()
	{
		return int.Parse((string)model.hashtable["levelCost"]);
	}

	public int getAiNumber()
	{
		return int.Parse((string)model.hashtable["levelAiNumber"]);
	}

	public int getLevelNumber()
	{
		return int.Parse(model.levelNumber);
	}

	public int getMaxScore()
	{
		return int.Parse((string)model.hashtable["levelScoreRequired"]);
	}

	/// <summary>
	/// Returns null when the level has no "levelItemReq" entry, rather than going through
	/// getValueForKey's logged miss.
	/// </summary>
	public string getItemKey()
	{
		string result = null;
		if (model.hashtable.ContainsKey("levelItemReq"))
		{
			result = (string)HashTableDB.getValueForKey(model.hashtable, "levelItemReq");
		}
		return result;
	}

	public string getLevelDescription()
	{
		return (string)HashTableDB.getValueForKey(model.hashtable, "levelDescription");
	}

	/// <summary>
	/// All five keys must be present; a missing numeric one hands int.Parse a null string, which
	/// throws.
	/// </summary>
	public LevelRewards GetLevelRewards()
	{
		return new LevelRewards
		{
			levelToUnlock = (string)model.hashtable["levelUnlock"],
			lives = int.Parse((string)model.hashtable["levelLivesReward"]),
			nitro = int.Parse((string)model.hashtable["levelNitroReward"]),
			vehicle = (string)model.hashtable["levelItemReward"],
			money = int.Parse((string)model.hashtable["levelReward"])
		};
	}

	public string getLevelArenaId()
	{
		return (string)model.hashtable["arenaId"];
	}

	public string getArenaImageId()
	{
		return (string)model.hashtable["arenaImage"];
	}

	public string getHenchManThumbId()
	{
		return (string)model.hashtable["henchmanThumb"];
	}

	public string getEnemyId()
	{
		return (string)model.hashtable["enemyId"];
	}

	public string getKey()
	{
		return model.levelKey;
	}

	public string getSectionNumber()
	{
		return model.sectionNumber;
	}

	public string getLevelName()
	{
		return (string)HashTableDB.getValueForKey(model.hashtable, "levelName");
	}

	public bool getIfUnlocked()
	{
		return model.isUnlocked;
	}

	public bool getIfWon()
	{
		return model.isWon;
	}

	public void unlockThisLevel()
	{
		model.isUnlocked = true;
		Singleton<GlobalGameManager>.Instance.gameStateController.unlockThisLevel(model.levelKey);
	}

	/// <summary>
	/// Sets both flags, so a won level also counts as unlocked in SectionModelController's checks.
	/// </summary>
	public void winThisLevel(string status)
	{
		model.isUnlocked = true;
		model.isWon = true;
		Singleton<GlobalGameManager>.Instance.gameStateController.setIsLevelWon(model.levelKey, status);
	}
}
