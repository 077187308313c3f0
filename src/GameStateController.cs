/*
 * Keeps the player's saved progress in a state table whose values are strings and offers typed
 * reads and writes over it. The table covers coins, nitro, lives, XP and XP level, the selected
 * level, the equipped car, player and skins, bought items, and unlocked or won levels. Init must
 * run first, and loading then fills the models through assignStateModel and AssignXpModel. Numbers
 * are parsed on every read and written back with ToString. Most setters end with saveGameState,
 * which passes the whole table to GlobalDataHandler to write to disk, and the counter adders also
 * redraw the HUD.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameStateController
{
	private GameStateModel stateModel;

	private XpModel xpModel;

	/// <summary>
	/// Must run before the two assign methods, which call into these instances.
	/// </summary>
	public void Init()
	{
		stateModel = new GameStateModel();
		xpModel = new XpModel();
	}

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
		return int.Parse((string)stateModel.gameStateTable["gold"]);
	}

	/// <summary>
	/// Unlike the nitro, lives and XP adders, coins are not clamped at zero, so a negative addition
	/// larger than the balance stores a negative value.
	/// </summary>
	public void addToCoins(int addition)
	{
		int coins = int.Parse((string)stateModel.gameStateTable["gold"]);
		coins += addition;
		stateModel.gameStateTable["gold"] = coins.ToString();
		// Writes the file first, then redraws the HUD from the updated table; each adder keeps
		// this order.
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
    }

	public int getCurrentNitro()
	{
		return int.Parse((string)stateModel.gameStateTable["fuel"]);
	}

	public void addToNitro(int nitroToAdd)
	{
		int nitro = getCurrentNitro();
		nitro += nitroToAdd;
		// Clamps at zero: 3 nitro plus -5 stores "0" rather than "-2".
		if (nitro < 0)
		{
			nitro = 0;
		}
		stateModel.gameStateTable["fuel"] = nitro.ToString();
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
    }

	public int getCurrentLives()
	{
		return int.Parse((string)stateModel.gameStateTable["lives"]);
	}

	public void addToCurrentLives(int livesToAdd)
	{
		int lives = getCurrentLives();
		lives += livesToAdd;
		if (lives < 0)
		{
			lives = 0;
		}
		stateModel.gameStateTable["lives"] = lives.ToString();
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
    }

	public int getCurrentXP()
	{
		// A missing XP entry is seeded with "2" in memory only; it reaches disk with the next call
		// that saves.
		if (!stateModel.gameStateTable.ContainsKey("xp"))
		{
			stateModel.gameStateTable.Add("xp", "2");
		}
		return int.Parse((string)stateModel.gameStateTable["xp"]);
	}

	public void addToCurrentXP(int XpToAdd)
	{
		int xp = getCurrentXP();
		xp += XpToAdd;
		if (xp < 0)
		{
			xp = 0;
		}
		stateModel.gameStateTable["xp"] = xp.ToString();
		saveGameState();
        Singleton<PermenentUIPanelHandler>.Instance.hud.refreshView();
        Debug.Log("show toadd xp " + XpToAdd + " xp " + getCurrentXP());
    }

	/// <summary>
	/// Counts the thresholds in xpLevel that XP strictly exceeds and stops at the first one it does
	/// not. With thresholds 100, 250, 500 and 300 XP the level is 2; with exactly 100 XP it is 0,
	/// because the comparison is strict.
	/// </summary>
	public int getCurrentXPLevel()
	{
		int xp = getCurrentXP();
		int level = 0;
		foreach (int item in xpModel.xpLevel)
		{
			if (xp > item)
			{
				level++;
				continue;
			}
			break;
		}
		return level;
	}

	/// <summary>
	/// Compares the level stored under "XpLevel" with the level computed from XP. When they differ
	/// it stores the new level and returns true, so each level change is reported once. The update
	/// is not saved here.
	/// </summary>
	public bool isXpLevelUpgraded()
	{
		if (stateModel.gameStateTable.ContainsKey("XpLevel"))
		{
			int storedLevel = int.Parse((string)stateModel.gameStateTable["XpLevel"]);
			int currentXPLevel = getCurrentXPLevel();
			Debug.Log(storedLevel + " n " + currentXPLevel);
			if (storedLevel != currentXPLevel)
			{
				stateModel.gameStateTable["XpLevel"] = currentXPLevel.ToString();
				return true;
			}
			return false;
		}
		// On the first call it seeds the stored level with "1" and recurses into the branch above.
		// The result is false when the computed level is 1 and true for any other level.
		stateModel.gameStateTable.Add("XpLevel", "1");
		return isXpLevelUpgraded();
	}

	/// <summary>
	/// Subtracts the first level-1 thresholds from total XP. With thresholds 100, 250, 500 and 300
	/// XP the level is 2, so one threshold is subtracted and the result is 200. At level 0 or 1 the
	/// loop does not run and the full XP is returned.
	/// </summary>
	public int currentXplevelProgress()
	{
		int levelsBelow = getCurrentXPLevel() - 1;
		int progress = getCurrentXP();
		for (int i = 0; i < levelsBelow; i++)
		{
			progress -= xpModel.xpLevel[i];
		}
		return progress;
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
	/// Level keys have the form section_index, so "3_5" gives section 3 here and index 5 below.
	/// </summary>
	public int getCurrentlySelectedLevelSection()
	{
		string currentlySelectedLevel = getCurrentlySelectedLevel();
		return int.Parse(currentlySelectedLevel.Substring(0, currentlySelectedLevel.IndexOf('_')));
	}

	public int getCurrentlySelectedLevelIndex()
	{
		string currentlySelectedLevel = getCurrentlySelectedLevel();
		// Without an underscore IndexOf gives -1, so the substring starts at 0 and the whole key
		// is parsed.
		return int.Parse(currentlySelectedLevel.Substring(currentlySelectedLevel.IndexOf('_') + 1));
	}

	public int getEquippedCarIndex()
	{
		return int.Parse(getEquippedCarKey().Substring(getEquippedCarKey().IndexOf('_') + 1));
	}

	/// <summary>
	/// Overwrites the key or adds it, so the first call also works on a state file that lacks it;
	/// equipped car and player follow the same pattern.
	/// </summary>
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
	/// Looks through the model's boughtItemKeys and compares each entry's key as a string.
	/// isPlayerBought searches the same collection.
	/// </summary>
	public bool isCarBought(string carKey)
	{
		foreach (DictionaryEntry item in stateModel.boughtItemKeys)
		{
			if (string.Equals(item.Key.ToString(), carKey))
			{
				return true;
			}
		}
		return false;
	}

	public void buyThisCar(string carKey)
	{
		// Hashtable.Add throws ArgumentException if the key is already present, so callers must
		// check first, as PlayerModelController.buyThisPlayer does.
		Hashtable boughtItems = (Hashtable)stateModel.gameStateTable["isBought"];
		boughtItems.Add(carKey, "true");
		saveGameState();
	}

	public void AvailableThisCar(string carKey)
	{
		Hashtable availableItems = (Hashtable)stateModel.gameStateTable["Available"];
		availableItems.Add(carKey, "true");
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
		foreach (DictionaryEntry item in stateModel.boughtItemKeys)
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
		Hashtable boughtItems = (Hashtable)stateModel.gameStateTable["isBought"];
		boughtItems.Add(playerKey, "true");
		saveGameState();
	}

	public int getEquippedSkinIndex(string PlayerKey)
	{
		return int.Parse(getEquippedSkinsKey(PlayerKey).Substring(getEquippedSkinsKey(PlayerKey).IndexOf('_') + 1));
	}

	/// <summary>
	/// "upgradedCars" holds one nested table per car or player key; a missing nested table is
	/// created before the skin is stored.
	/// </summary>
	public void setEquippedSkin(string Key, string SkinKey)
	{
		Hashtable upgradedCars = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (upgradedCars.Contains(Key))
		{
			Hashtable entry = (Hashtable)upgradedCars[Key];
			if (entry.ContainsKey("equippedSkin"))
			{
				entry["equippedSkin"] = SkinKey;
			}
			else
			{
				entry.Add("equippedSkin", SkinKey);
			}
		}
		else
		{
			Hashtable newEntry = new Hashtable();
			upgradedCars.Add(Key, newEntry);
			newEntry.Add("equippedSkin", SkinKey);
		}
		saveGameState();
	}

	/// <summary>
	/// Returns the stored skin key when there is one. Otherwise it builds a default from the number
	/// after the underscore in the given key and stores it without saving, so "Player_2" yields
	/// "2_0".
	/// </summary>
	public string getEquippedSkinsKey(string PlayerKey)
	{
		Hashtable upgradedCars = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (upgradedCars.Contains(PlayerKey))
		{
			Hashtable entry = (Hashtable)upgradedCars[PlayerKey];
			if (entry.ContainsKey("equippedSkin"))
			{
				return (string)entry["equippedSkin"];
			}
			int keyNumber = int.Parse(PlayerKey.Substring(PlayerKey.IndexOf("_") + 1));
			entry.Add("equippedSkin", keyNumber + "_0");
			return (string)entry["equippedSkin"];
		}
		Hashtable newEntry = new Hashtable();
		upgradedCars.Add(PlayerKey, newEntry);
		int newKeyNumber = int.Parse(PlayerKey.Substring(PlayerKey.IndexOf("_") + 1));
		newEntry.Add("equippedSkin", newKeyNumber + "_0");
		return (string)newEntry["equippedSkin"];
	}

	/// <summary>
	/// When a known key has no "BoughtSkins" table, only "Skin_0" counts as bought, and that first
	/// query creates the table holding it, in memory only. An unknown player key returns false.
	/// </summary>
	public bool isSkinBought(string PlayerKey, string SkinKey)
	{
		Hashtable upgradedCars = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (upgradedCars.Contains(PlayerKey))
		{
			Hashtable entry = (Hashtable)upgradedCars[PlayerKey];
			if (entry.Contains("BoughtSkins"))
			{
				Hashtable boughtSkins = (Hashtable)entry["BoughtSkins"];
				foreach (DictionaryEntry item in boughtSkins)
				{
					if (string.Equals(item.Key.ToString(), SkinKey))
					{
						return true;
					}
				}
				return false;
			}
			Debug.Log(SkinKey);
			if (SkinKey == "Skin_0")
			{
				Debug.Log("First bought Working");
				Hashtable newBoughtSkins = new Hashtable();
				entry.Add("BoughtSkins", newBoughtSkins);
				newBoughtSkins.Add(SkinKey, true);
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Creates any missing nested tables along the way and leaves a skin that is already present as
	/// is, so repeat purchases do not throw.
	/// </summary>
	public void buyThisSkin(string PlayerKey, string SkinKey)
	{
		Hashtable upgradedCars = (Hashtable)stateModel.gameStateTable["upgradedCars"];
		if (upgradedCars.Contains(PlayerKey))
		{
			Hashtable entry = (Hashtable)upgradedCars[PlayerKey];
			if (entry.Contains("BoughtSkins"))
			{
				Hashtable boughtSkins = (Hashtable)entry["BoughtSkins"];
				if (!boughtSkins.Contains(SkinKey))
				{
					boughtSkins.Add(SkinKey, true);
				}
			}
			else
			{
				Hashtable newBoughtSkins = new Hashtable();
				entry.Add("BoughtSkins", newBoughtSkins);
				newBoughtSkins.Add(SkinKey, true);
			}
		}
		else
		{
			Hashtable newEntry = new Hashtable();
			upgradedCars.Add(PlayerKey, newEntry);
			Hashtable newBoughtSkins = new Hashtable();
			newEntry.Add("BoughtSkins", newBoughtSkins);
			newBoughtSkins.Add(SkinKey, true);
		}
		saveGameState();
	}

	/// <summary>
	/// The "unlockedLevels" value holds the won flag: "false" means unlocked but not won. Unlocking
	/// a level already in the table keeps its mark.
	/// </summary>
	public void unlockThisLevel(string levelKey)
	{
		Hashtable unlockedLevels = (Hashtable)stateModel.gameStateTable["unlockedLevels"];
		if (!unlockedLevels.ContainsKey(levelKey))
		{
			unlockedLevels[levelKey] = "false";
		}
		saveGameState();
	}

	/// <summary>
	/// Writes "true", which parseLevelModels later reads back with bool.Parse as the won flag.
	/// </summary>
	public void setIsLevelWon(string levelKey, string status)
	{
		Hashtable unlockedLevels = (Hashtable)stateModel.gameStateTable["unlockedLevels"];
		unlockedLevels[levelKey] = "true";
		saveGameState();
	}

	/// <summary>
	/// Writes the whole table to the state file, not just the changed key.
	/// </summary>
	public void saveGameState()
	{
		Singleton<GlobalDataHandler>.Instance.saveGameState(stateModel.gameStateTable);
	}
}
