using System.Collections;

/// <summary>
/// The save table; boughtItemKeys is the table's own "isBought" entry, so changes to either are saved.
/// </summary>
public class GameStateModel
{
	public Hashtable gameStateTable;

	public Hashtable boughtItemKeys;

	public void initWithDic(Hashtable inputHash)
	{
		gameStateTable = inputHash;
		boughtItemKeys = (Hashtable)inputHash["isBought"];
	}
}
