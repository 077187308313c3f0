using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Facade over the saved progress table; every mutator writes the whole table back to disk
/// immediately, so callers never need a separate save.
/// </summary>
public class GameStateController
{
	private GameStateModel stateModel;

	private XpModel xpModel;

	public void Init()
	{
		stateModel = new GameStateModel();
		xpModel = new XpModel();
	}

	/// <summary>
	/// Must run after Init, which creates the models this fills.
	/// </summary>
	public void assignStateModel(Hashtable inputHash)
	{
		stateModel.initWithDic(inputHash);
	}

	public void AssignXpModel(Hashtable inputHash)
	{
		xpModel.initWithDic(inputHash);
	}

	public int getCurrentCoins()
	{
		// Counters are stored as strings in the property list, so each read parses and each write
		// calls ToString; a non-numeric value throws here.
		return int.Parse((string)stateModel.gameStateTable["gold"]);
	}

	/// <summary>
	/// No lower clamp here, unlike nitro, lives and XP, so a large negative addition can leave the
	/// gold balance below zero.
	/// </summary>
	public void addToCoins(int addition)
	{
		int num = int.Parse((string)stateModel.gameStateTable["gold"]);
		num += addition;
		stateModel.gameStateTable["gold"] = num.ToString();
		saveGameState();
        // Refresh only after saving so the HUD reads the persisted value.
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
    }

	public int getCurrentNitro()
	{
		return int.Parse((string)stateModel.gameStateTable["fuel"]);
	}

	/// <summary>
	/// Result is clamped at zero; e.g. 3 nitro plus -5 stores "0".
	/// </summary>
	public void addToNitro(int nitroToAdd)
	{
		int num = getCurrentNitro();
		num += nitroToAdd;
		if (num < 0)
		{
			num = 0;
		}
		stateModel.gameStateTable["fuel"] = num.ToString();
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
    }

	public int getCurrentLives()
	{
		return int.Parse((string)stateModel.gameStateTable["lives"]);
	}

	public void addToCurrentLives(int livesToAdd)
	{
		int num = getCurrentLives();
		num += livesToAdd;
		if (num < 0)
		{
			num = 0;
		}
		stateModel.gameStateTable["lives"] = num.ToString();
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
    }

	/// <summary>
	/// Seeds "2" when the key is absent, so older saves without XP still parse; the seed is only
	/// saved by the next mutator.
	/// </summary>
	public int getCurrentXP()
	{
		if (!stateModel.gameStateTable.ContainsKey("xp"))
		{
			stateModel.gameStateTable.Add("xp", "2");
		}
		return int.Parse((string)stateModel.gameStateTable["xp"]);
	}

	public void addToCurrentXP(int XpToAdd)
	{
		int num = getCurrentXP();
		num += XpToAdd;
		if (num < 0)
		{
			num = 0;
		}
		stateModel.gameStateTable["xp"] = num.ToString();
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
        Debug.Log("show toadd xp " + XpToAdd + " xp " + getCurrentXP());
    }

	/// <summary>
	/// Counts thresholds in xpLevel that the XP strictly exceeds, stopping at the first it does
	/// not; e.g. thresholds {10,20,30} and 25 XP give level 2, while exactly 20 XP gives 1.
	/// </summary>
	public int getCurrentXPLevel()
	{
		int num = getCurrentXP();
		int num2 = 0;
		foreach (int item in xpModel.xpLevel)
		{
			if (num > item)
			{
				num2++;
				continue;
			}
			break;
		}
		return num2;
	}

	/// <summary>
	/// Compares the stored level with the computed one and records the new value, so it returns
	/// true once per change; the update is not saved here.
	/// </summary>
	public bool isXpLevelUpgraded()
	{
		if (stateModel.gameStateTable.ContainsKey("XpLevel"))
		{
			int num = int.Parse((string)stateModel.gameStateTable["XpLevel"]);
			int currentXPLevel = getCurrentXPLevel();
			Debug.Log(num + " n " + currentXPLevel);
			if (num != currentXPLevel)
			{
				stateModel.gameStateTable["XpLevel"] = currentXPLevel.ToString();
				return true;
			}
			return false;
		}
		// First call seeds "1" and recurses once; the recursion always ends because the key now
		// exists.
		stateModel.gameStateTable.Add("XpLevel", "1");
		return isXpLevelUpgraded();
	}

	/// <summary>
	/// Subtracts the thresholds of levels below the current one from total XP; e.g. thresholds
	/// {10,20,30}, 25 XP, level 2 subtracts only 10 and returns 15.
	/// </summary>
	public int currentXplevelProgress()
	{
		int num = getCurrentXPLevel() - 1;
		int num2 = getCurrentXP();
		for (int i = 0; i < num; i++)
		{
			num2 -= xpModel.xpLevel[i];
		}
		return num2;
	}

	/// <summary>
	/// Indexes with the level itself; past the last threshold (the top level) it stays at the last one.
	/// </summary>
	public int getXPLevelMax()
	{
		return xpModel.xpLevel[Mathf.Min(getCurrentXPLevel(), xpModel.xpLevel.Count - 1)];
	}

	public string getCurrentlySelectedLevel()
	{
		return (string)stateModel.gameStateTable["selectedLevel"];
	}

	/// <summary>
	/// Level keys have the form "section_index"; e.g. "3_7" gives section 3 and index 7. A key
	/// without '_' makes IndexOf return -1 and Substring throw.
	/// </summary>
	public int getCurrentlySelectedLevelSection()
	{
		string currentlySelectedLevel = getCurrentlySelectedLevel();
		return int.Parse(currentlySelectedLevel.Substring(0, currentlySelectedLevel.IndexOf('_')));
	}

	public int getCurrentlySelectedLevelIndex()
	{
		string currentlySelectedLevel = getCurrentlySelectedLevel();
		return int.Parse(currentlySelectedLevel.Substring(currentlySelectedLevel.IndexOf('_') + 1));
	}

	public int getEquippedCarIndex()
	{
		return int.Parse(getEquippedCarKey().Substring(getEquippedCarKey().IndexOf('_') + 1));
	}

	public void setSelectedLevel(string levelKey)
	{
		if (stateModel.gameStateTable.ContainsKey("selectedLevel"))
		{
			stateModel.gameStateTable["selectedLevel"] = levelKey;
		}
		else
		{
			stateModel.gameStateTable.Add("selectedLevel", levelKey);
		}
		saveGameState();
	}

	public void setEquippedCar(string carKey)
	{
		if (stateModel.gameStateTable.ContainsKey("equippedCar"))
		{
			stateModel.gameStateTable["equippedCar"] = carKey;
		}
		else
		{
			stateModel.gameStateTable.Add("equippedCar", carKey);
		}
		saveGameState();
	}

	public string getEquippedCarKey()
	{
		return (string)stateModel.gameStateTable["equippedCar"];
	}

	/// <summary>
	/// Cars and players share the same bought-key set, so a car and a player with the same key
	/// count as one purchase.
	/// </summary>
	public bool isCarBought(string carKey)
	{
		Hashtable boughtItemKeys = stateModel.boughtItemKeys;
		foreach (DictionaryEntry item in boughtItemKeys)
		{
			if (string.Equals(item.Key.ToString(), carKey))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Hashtable.Add throws if the key is already present, so calling this twice for the same car
	/// fails before saving.
	/// </summary>
	public void buyThisCar(string carKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["isBought"];
		hashtable.Add(carKey, "true");
		saveGameState();
	}

	public void AvailableThisCar(string carKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["Available"];
		hashtable.Add(carKey, "true");
		saveGameState();
	}

	public int getEquippedPlayerIndex()
	{
		return int.Parse(getEquippedPlayerKey().Substring(getEquippedPlayerKey().IndexOf('_') + 1));
	}

	public void setEquippedPlayer(string playerKey)
	{
		if (stateModel.gameStateTable.ContainsKey("equippedPlayer"))
		{
			stateModel.gameStateTable["equippedPlayer"] = playerKey;
		}
		else
		{
			stateModel.gameStateTable.Add("equippedPlayer", playerKey);
		}
		saveGameState();
	}

	public string getEquippedPlayerKey()
	{
		return (string)stateModel.gameStateTable["equippedPlayer"];
	}

	public bool isPlayerBought(string playerKey)
	{
		Hashtable boughtItemKeys = stateModel.boughtItemKeys;
		foreach (DictionaryEntry item in boughtItemKeys)
		{
			if (string.Equals(item.Key.ToString(), playerKey))
			{
				return true;
			}
		}
		return false;
	}

	public void buyThisPlayer(string playerKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["isBought"];
		hashtable.Add(playerKey, "true");
		saveGameState();
	}

	public int getEquippedSkinIndex(string PlayerKey)
	{
		return int.Parse(getEquippedSkinsKey(PlayerKey).Substring(getEquippedSkinsKey(PlayerKey).IndexOf('_') + 1));
	}

	/// <summary>
	/// Skin choices live per key under "upgradedCars", creating the nested table on first use.
	/// </summary>
	public void setEquippedSkin(string Key, string SkinKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (hashtable.Contains(Key))
		{
			Hashtable hashtable2 = (Hashtable)hashtable[Key];
			if (hashtable2.ContainsKey("equippedSkin"))
			{
				hashtable2["equippedSkin"] = SkinKey;
			}
			else
			{
				hashtable2.Add("equippedSkin", SkinKey);
			}
		}
		else
		{
			Hashtable hashtable3 = new Hashtable();
			hashtable.Add(Key, hashtable3);
			hashtable3.Add("equippedSkin", SkinKey);
		}
		saveGameState();
	}

	/// <summary>
	/// Reading creates a default of "&lt;number&gt;_0" when nothing is stored, e.g. "Player_4"
	/// gives "4_0"; the default is kept in memory but not saved.
	/// </summary>
	public string getEquippedSkinsKey(string PlayerKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (hashtable.Contains(PlayerKey))
		{
			Hashtable hashtable2 = (Hashtable)hashtable[PlayerKey];
			if (hashtable2.ContainsKey("equippedSkin"))
			{
				return (string)hashtable2["equippedSkin"];
			}
			int num = int.Parse(PlayerKey.Substring(PlayerKey.IndexOf("_") + 1));
			hashtable2.Add("equippedSkin", num + "_0");
			return (string)hashtable2["equippedSkin"];
		}
		Hashtable hashtable3 = new Hashtable();
		hashtable.Add(PlayerKey, hashtable3);
		int num2 = int.Parse(PlayerKey.Substring(PlayerKey.IndexOf("_") + 1));
		hashtable3.Add("equippedSkin", num2 + "_0");
		return (string)hashtable3["equippedSkin"];
	}

	/// <summary>
	/// With no bought-skins table yet, "Skin_0" is treated as owned and recorded in memory; any
	/// other skin is not.
	/// </summary>
	public bool isSkinBought(string PlayerKey, string SkinKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (hashtable.Contains(PlayerKey))
		{
			Hashtable hashtable2 = (Hashtable)hashtable[PlayerKey];
			if (hashtable2.Contains("BoughtSkins"))
			{
				Hashtable hashtable3 = (Hashtable)hashtable2["BoughtSkins"];
				{
					foreach (DictionaryEntry item in hashtable3)
					{
						if (string.Equals(item.Key.ToString(), SkinKey))
						{
							return true;
						}
					}
					return false;
				}
			}
			Debug.Log(SkinKey);
			if (SkinKey == "Skin_0")
			{
				Debug.Log("First bought Working");
				Hashtable hashtable4 = new Hashtable();
				hashtable2.Add("BoughtSkins", hashtable4);
				hashtable4.Add(SkinKey, true);
				return true;
			}
			return false;
		}
		return false;
	}

	public void buyThisSkin(string PlayerKey, string SkinKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (hashtable.Contains(PlayerKey))
		{
			Hashtable hashtable2 = (Hashtable)hashtable[PlayerKey];
			if (hashtable2.Contains("BoughtSkins"))
			{
				Hashtable hashtable3 = (Hashtable)hashtable2["BoughtSkins"];
				if (!hashtable3.Contains(SkinKey))
				{
					hashtable3.Add(SkinKey, true);
				}
			}
			else
			{
				Hashtable hashtable4 = new Hashtable();
				hashtable2.Add("BoughtSkins", hashtable4);
				hashtable4.Add(SkinKey, true);
			}
		}
		else
		{
			Hashtable hashtable5 = new Hashtable();
			hashtable.Add(PlayerKey, hashtable5);
			Hashtable hashtable6 = new Hashtable();
			hashtable5.Add("BoughtSkins", hashtable6);
			hashtable6.Add(SkinKey, true);
		}
		saveGameState();
	}

	/// <summary>
	/// The "unlockedLevels" value holds the won flag: "false" means unlocked but not won. Unlocking
	/// a level already in the table keeps its mark.
	/// </summary>
	public void unlockThisLevel(string levelKey)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["unlockedLevels"];
		if (!hashtable.ContainsKey(levelKey))
		{
			hashtable[levelKey] = "false";
		}
		saveGameState();
	}

	/// <summary>
	/// The status argument is not used; the stored value is always "true".
	/// </summary>
	public void setIsLevelWon(string levelKey, string status)
	{
		Hashtable hashtable = (Hashtable)stateModel.gameStateTable["unlockedLevels"];
		hashtable[levelKey] = "true";
		saveGameState();
	}

	public void saveGameState()
	{
		Singleton<GlobalDataHandler>.Instance.saveGameState(stateModel.gameStateTable);
	}
}
