using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The XP thresholds of the levels, in order, from the "levels" array of the bundled XP table.
/// </summary>
public class XpModel
{
	public List<int> xpLevel;

	public void initWithDic(Hashtable inputHash)
	{
		xpLevel = new List<int>();
		foreach (int threshold in (ArrayList)inputHash["levels"])
		{
			xpLevel.Add(threshold);
		}
	}
}
