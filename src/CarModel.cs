using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One bike from the bundled "allCars" list; the bought and available flags come from the save.
/// </summary>
public class CarModel
{
	public string carKey;

	public string carName;

	public int lives;

	public bool isCarBought;

	public bool isCarAvailable;

	public Hashtable myHash;

	public List<SkinsModel> AllSkins;

	public void initWithDic(Hashtable dic)
	{
		myHash = dic;
		carKey = (string)dic["key"];
		carName = (string)dic["name"];
		lives = (int)dic["lives"];
		AllSkins = SkinsModel.listFromTable((Hashtable)dic["skins"]);
	}
}
