using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads the save and bundled data at startup and writes the save back on every change.
/// </summary>
public class GlobalDataHandler : Singleton<GlobalDataHandler>
{
	public delegate void MyDelegate();

	public Hashtable gameStateTable;

	public bool isReady;

	public float loadingBarValue;

	private string gameStateFileName = "GameStateData.plist";

	private string staticDataFileName = "StaticData.plist";

	public MyDelegate myDelegate;

	public static string fileName;

	public void Awake()
	{
		((UnityEngine.Object)base.gameObject).name = "GlobalDataHandler";
	}

	protected override void OnEnableCallback()
	{
	}

	protected override void OnApplicationQuitCallback()
	{
	}

	public IEnumerator initGlobalDataHandler()
	{
		// The save lives in persistent storage; on first run it is seeded from the copy in
		// streaming assets.
		string gameStateFilePath = Path.Combine(Application.persistentDataPath, gameStateFileName);
		fileName = gameStateFilePath;
		gameStateTable = new Hashtable();
		if (!File.Exists(gameStateFilePath))
		{
			yield return StartCoroutine(copyGameStateFileToPersistentData());
		}
		yield return StartCoroutine(parseGameStateData());
		// The state must be assigned before static data is parsed, because car, player and level
		// parsing read "isBought", "Available" and "unlockedLevels".
		Singleton<GlobalGameManager>.Instance.gameStateController.assignStateModel(gameStateTable);
		loadingBarValue = 0.5f;
		loadingBarValue = 0.75f;
		yield return StartCoroutine(parseStaticData());
		yield return null;
		// isReady is set before the five-second wait, so callers polling it can proceed while the
		// bar still shows 0.75.
		isReady = true;
		yield return new WaitForSeconds(5f);
		loadingBarValue = 1f;
		if (myDelegate != null)
		{
			myDelegate();
		}
	}

	private IEnumerator readStaticData(string filePath)
	{
		Hashtable myData = new Hashtable();
		string result = string.Empty;
		// Streaming assets on some platforms are only reachable through a URL, so a "://" path is
		// read through WWW instead of File.
		if (filePath.Contains("://"))
		{
			WWW myW = new WWW(filePath);
			yield return myW;
			result = myW.text;
			PListManager.ParsePListFile(result, ref myData, false);
		}
		else
		{
			result = File.ReadAllText(filePath);
			PListManager.ParsePListFile(result, ref myData, false);
		}
		// Cars come before levels, sections and players; section status later looks up levels by
		// key, so levels must be in the factory first.
		Hashtable temp = (Hashtable)HashTableDB.getValueForKey(myData, "Cars");
		yield return StartCoroutine(parseCarModels(temp));
		Hashtable temp2 = (Hashtable)HashTableDB.getValueForKey(myData, "Levels");
		yield return StartCoroutine(parseLevelModels(temp2));
		Hashtable temp3 = (Hashtable)HashTableDB.getValueForKey(myData, "Sections");
		yield return StartCoroutine(parseSectionModel(temp3));
		Hashtable temp4 = (Hashtable)HashTableDB.getValueForKey(myData, "Players");
		yield return StartCoroutine(parsePlayerModels(temp4));
		Hashtable temp5 = (Hashtable)HashTableDB.getValueForKey(myData, "XpLevel");
		yield return StartCoroutine(parseXpModels(temp5));
	}

	private IEnumerator readStateData(string filePath)
	{
		string result = string.Empty;
		if (filePath.Contains("://"))
		{
			WWW myW = new WWW(filePath);
			yield return myW;
			result = myW.text;
			PListManager.ParsePListFile(result, ref gameStateTable, false);
		}
		else
		{
			result = File.ReadAllText(filePath);
			PListManager.ParsePListFile(result, ref gameStateTable, false);
		}
		yield return null;
	}

	private IEnumerator parseStaticData()
	{
		yield return StartCoroutine(readStaticData(Path.Combine(Application.streamingAssetsPath, staticDataFileName)));
	}

	private IEnumerator parseGameStateData()
	{
		yield return StartCoroutine(readStateData(Path.Combine(Application.persistentDataPath, gameStateFileName)));
	}

	private IEnumerator copyGameStateFileToPersistentData()
	{
		string sourcePath = Path.Combine(Application.streamingAssetsPath, gameStateFileName);
		if (sourcePath.Contains("://"))
		{
			WWW myW = new WWW(sourcePath);
			yield return myW;
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, gameStateFileName), myW.bytes);
		}
		else
		{
			byte[] bytes = File.ReadAllBytes(sourcePath);
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, gameStateFileName), bytes);
		}
		yield return null;
	}

	private IEnumerator parseXpModels(Hashtable table)
	{
		Singleton<GlobalGameManager>.Instance.gameStateController.AssignXpModel(table);
		yield return null;
	}

	private IEnumerator parseCarModels(Hashtable table)
	{
		ArrayList carsList = HashTableDB.getValueForKey(table, "allCars") as ArrayList;
		foreach (Hashtable eachHash in carsList)
		{
			CarModel myModel = new CarModel();
			myModel.initWithDic(eachHash);
			Hashtable state = (Hashtable)gameStateTable["isBought"];
			Hashtable state2 = (Hashtable)gameStateTable["Available"];
			if (state2.ContainsKey(myModel.carKey))
			{
				myModel.isCarAvailable = true;
			}
			if (state.ContainsKey(myModel.carKey))
			{
				myModel.isCarBought = true;
				Hashtable hashtable = (Hashtable)gameStateTable["upgradedCars"];
				if (hashtable.ContainsKey(myModel.carKey))
				{
					Hashtable hashtable2 = (Hashtable)hashtable[myModel.carKey];
					if (hashtable2.Count > 0)
					{
						foreach (DictionaryEntry item in hashtable2)
						{
						}
					}
				}
			}
			CarModelController carModelController = new CarModelController();
			carModelController.carModel = myModel;
			Singleton<GlobalGameManager>.Instance.carFactory.addCarModelController(myModel.carKey, carModelController);
		}
		yield return null;
	}

	private IEnumerator parsePlayerModels(Hashtable table)
	{
		ArrayList playersList = HashTableDB.getValueForKey(table, "allplayers") as ArrayList;
		foreach (Hashtable eachHash in playersList)
		{
			PlayerModel myModel = new PlayerModel();
			myModel.initWithDic(eachHash);
			Hashtable state = (Hashtable)gameStateTable["isBought"];
			if (state.ContainsKey(myModel.playerKey))
			{
				myModel.isPlayerBought = true;
			}
			PlayerModelController playerModelController = new PlayerModelController();
			playerModelController.playerModel = myModel;
			Singleton<GlobalGameManager>.Instance.playerFactory.addPlayerModelController(myModel.playerKey, playerModelController);
		}
		yield return null;
	}

	private IEnumerator parseSectionModel(Hashtable table)
	{
		Hashtable sectionList = table;
		foreach (string key in sectionList.Keys)
		{
			Hashtable eachSection = (Hashtable)sectionList[key];
			SectionModel mySectionModel = new SectionModel();
			mySectionModel.initWithDic(eachSection, key);
			SectionModelController sectionController = new SectionModelController();
			sectionController.model = mySectionModel;
			Singleton<GlobalGameManager>.Instance.sectionFactory.addLevelModelController(mySectionModel.sectionKey, sectionController);
		}
		yield return null;
	}

	private IEnumerator parseLevelModels(Hashtable table)
	{
		Hashtable sectionList = table;
		Hashtable unlockedTable = (Hashtable)gameStateTable["unlockedLevels"];
		foreach (string key in sectionList.Keys)
		{
			Hashtable eachSection = (Hashtable)sectionList[key];
			foreach (string key2 in eachSection.Keys)
			{
				Hashtable levelDetailDic = (Hashtable)eachSection[key2];
				LevelModel levelModel = new LevelModel();
				levelModel.initWithDic(key.ToString(), key2.ToString(), levelDetailDic);
				if (unlockedTable.ContainsKey(levelModel.levelKey))
				{
					levelModel.isUnlocked = true;
					// The stored string must be "true" or "false"; bool.Parse throws on anything
					// else.
					levelModel.isWon = bool.Parse((string)unlockedTable[levelModel.levelKey]);
				}
				LevelModelController levelModelController = new LevelModelController();
				levelModelController.model = levelModel;
				Singleton<GlobalGameManager>.Instance.levelFactory.addLevelModelController(levelModel.levelKey, levelModelController);
			}
		}
		yield return null;
	}

	public bool saveGameState(Hashtable stateTable)
	{
		string pList = Path.Combine(Application.persistentDataPath, gameStateFileName);
		// Returns whether the write succeeded; GameStateController ignores this result.
		return PListManager.SavePlistToFile(pList, stateTable);
	}
}
