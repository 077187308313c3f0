using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One rider from the bundled "allplayers" list; the bought flag comes from the save.
/// </summary>
public class PlayerModel
{
	public string playerKey;

	public bool isPlayerBought;

	public Hashtable myHash;

	public List<SkinsModel> AllSkins;

	public void initWithDic(Hashtable dic)
	{
		myHash = dic;
		playerKey = (string)dic["key"];
		AllSkins = SkinsModel.listFromTable((Hashtable)dic["skins"]);
	}
}
