using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One skin of a bike or rider: its key "Skin_&lt;n&gt;" and its price in coins.
/// </summary>
public class SkinsModel
{
	public string Key;

	public int price;

	/// <summary>
	/// The skins of a "skins" table (key to integer price), ordered by the number after '_' in the key.
	/// </summary>
	public static List<SkinsModel> listFromTable(Hashtable skins)
	{
		List<SkinsModel> list = new List<SkinsModel>();
		foreach (DictionaryEntry entry in skins)
		{
			list.Add(new SkinsModel { Key = (string)entry.Key, price = (int)entry.Value });
		}
		list.Sort((a, b) => number(a.Key).CompareTo(number(b.Key)));
		return list;
	}

	private static int number(string key)
	{
		return int.Parse(key.Substring(key.IndexOf('_') + 1));
	}
}
