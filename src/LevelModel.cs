using System.Collections;

/// <summary>
/// One level's bundled strings; its key is "&lt;section&gt;_&lt;level&gt;", e.g. "0_3".
/// </summary>
public class LevelModel
{
	public string levelKey;

	public string levelNumber;

	public string sectionNumber;

	public bool isUnlocked;

	public bool isWon;

	public Hashtable hashtable;

	public void initWithDic(string section, string level, Hashtable dic)
	{
		sectionNumber = section;
		levelNumber = level;
		levelKey = section + "_" + level;
		hashtable = dic;
	}
}
