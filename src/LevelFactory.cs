using System.Collections.Generic;

/// <summary>
/// The levels by key "&lt;section&gt;_&lt;level&gt;"; lists come in section, then level-number order.
/// </summary>
public class LevelFactory
{
	public Dictionary<string, LevelModelController> allLevelModelControllers;

	public void Init()
	{
		allLevelModelControllers = new Dictionary<string, LevelModelController>();
	}

	public void addLevelModelController(string key, LevelModelController controller)
	{
		allLevelModelControllers[key] = controller;
	}

	/// <summary>
	/// Null when no level has this key, e.g. the next level after the last.
	/// </summary>
	public LevelModelController getLevelControllerByKey(string key)
	{
		LevelModelController controller = null;
		if (key != null)
		{
			allLevelModelControllers.TryGetValue(key, out controller);
		}
		return controller;
	}

	public LevelModelController getLevelBySectionAndLevelNumber(int section, int level)
	{
		return getLevelControllerByKey(section + "_" + level);
	}

	public List<LevelModelController> getAllLevelsForSection(string sectionKey)
	{
		List<LevelModelController> levels = new List<LevelModelController>();
		foreach (LevelModelController controller in allLevelModelControllers.Values)
		{
			if (controller.getSectionNumber() == sectionKey)
			{
				levels.Add(controller);
			}
		}
		levels.Sort(inOrder);
		return levels;
	}

	public int getLevelNumberFromKey(string key)
	{
		return getLevelControllerByKey(key).getLevelNumber();
	}

	/// <summary>
	/// The key of the first level still locked, or null when every level is unlocked.
	/// </summary>
	public string isThereALevelThatCanBeBought()
	{
		List<LevelModelController> levels = new List<LevelModelController>(allLevelModelControllers.Values);
		levels.Sort(inOrder);
		foreach (LevelModelController controller in levels)
		{
			if (!controller.getIfUnlocked())
			{
				return controller.getKey();
			}
		}
		return null;
	}

	/// <summary>
	/// Unlocks and saves the level; a key that names no level (the last level's next) does nothing.
	/// </summary>
	public void unlockThisLevel(string levelKey)
	{
		getLevelControllerByKey(levelKey)?.unlockThisLevel();
	}

	public void setLevelIsWon(string levelKey, string status)
	{
		getLevelControllerByKey(levelKey)?.winThisLevel(status);
	}

	private static int inOrder(LevelModelController a, LevelModelController b)
	{
		int bySection = int.Parse(a.getSectionNumber()).CompareTo(int.Parse(b.getSectionNumber()));
		return bySection != 0 ? bySection : a.getLevelNumber().CompareTo(b.getLevelNumber());
	}
}
