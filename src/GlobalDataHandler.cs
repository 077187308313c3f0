/*
 * Loads game data at startup as a chain of coroutines. It makes sure a writable state file exists,
 * parses it into gameStateTable and hands that to the GameStateController. It then parses the
 * bundled static data into car, level, section, player and XP models, which it registers with
 * GlobalGameManager's factories. The static parsing reads bought, available and unlocked flags
 * from gameStateTable, so the state must be parsed first. Callers can poll isReady and
 * loadingBarValue, or set myDelegate to run at the end.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class GlobalDataHandler : Singleton<GlobalDataHandler>
{
	public delegate void MyDelegate();

	public Hashtable gameStateTable;

	public bool isReady;

	public float loadingBarValue;

	/// <summary>
	/// Read from persistentDataPath and written back there; streaming assets only supply the first
	/// copy.
	/// </summary>
	private string gameStateFileName = "GameStateData.plist";

	private string staticDataFileName = "StaticData.plist";

	public MyDelegate myDelegate;

	/// <summary>
	/// Static, and set on every init to the full path of the state file.
	/// </summary>
	public static string fileName;

	public void Awake()
	{
		gameObject.name = "GlobalDataHandler";
	}

	protected override void OnEnableCallback()
	{
	}

	protected override void OnApplicationQuitCallback()
	{
	}

	/// <summary>
	/// Each step is awaited with yield return StartCoroutine, so the steps run strictly in order
	/// across frames.
	/// </summary>
	public IEnumerator initGlobalDataHandler()
	{
		string gameStateFilePath = Path.Combine(Application.persistentDataPath, gameStateFileName);
		fileName = gameStateFilePath;
		gameStateTable = new Hashtable();
		if (!File.Exists(gameStateFilePath))
		{
			// First run only: without this copy the parse below would have no file to read.
			yield return StartCoroutine(copyGameStateFileToPersistentData());
		}
		yield return StartCoroutine(parseGameStateData());
		// Runs before parseStaticData, whose XP step calls AssignXpModel on the same controller.
		Singleton<GlobalGameManager>.Instance.gameStateController.assignStateModel(gameStateTable);
		loadingBarValue = 0.5f;
		loadingBarValue = 0.75f;
		yield return StartCoroutine(parseStaticData());
		yield return null;
		// isReady is set before the five-second wait, so anything polling it can proceed before
		// the bar reaches 1 and the delegate runs.
		isReady = true;
		yield return new WaitForSeconds(5f);
		loadingBarValue = 1f;
		if (myDelegate != null)
		{
			myDelegate();
		}
	}

	/// <summary>
	/// Paths containing "://" are fetched with WWW and other paths are read from disk; both parse
	/// the plist text into one table. The five sections are then parsed in a fixed order, each
	/// awaited. For cars, levels, sections and players, a missing key makes getValueForKey return
	/// null, and the parse that follows fails on it.
	/// </summary>
	private IEnumerator readStaticData(string filePath)
	{
		Hashtable staticData = new Hashtable();
		string plistText = string.Empty;
		if (filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			yield return www;
			plistText = www.text;
			PListManager.ParsePListFile(plistText, ref staticData, false);
		}
		else
		{
			plistText = File.ReadAllText(filePath);
			PListManager.ParsePListFile(plistText, ref staticData, false);
		}
		Hashtable carsTable = (Hashtable)HashTableDB.getValueForKey(staticData, "Cars");
		yield return StartCoroutine(parseCarModels(carsTable));
		Hashtable levelsTable = (Hashtable)HashTableDB.getValueForKey(staticData, "Levels");
		yield return StartCoroutine(parseLevelModels(levelsTable));
		Hashtable sectionsTable = (Hashtable)HashTableDB.getValueForKey(staticData, "Sections");
		yield return StartCoroutine(parseSectionModel(sectionsTable));
		Hashtable playersTable = (Hashtable)HashTableDB.getValueForKey(staticData, "Players");
		yield return StartCoroutine(parsePlayerModels(playersTable));
		Hashtable xpLevelTable = (Hashtable)HashTableDB.getValueForKey(staticData, "XpLevel");
		yield return StartCoroutine(parseXpModels(xpLevelTable));
	}

	/// <summary>
	/// Parses into the gameStateTable field by ref, which initGlobalDataHandler has already reset
	/// to an empty table.
	/// </summary>
	private IEnumerator readStateData(string filePath)
	{
		string plistText = string.Empty;
		if (filePath.Contains("://"))
		{
			WWW www = new WWW(filePath);
			yield return www;
			plistText = www.text;
			PListManager.ParsePListFile(plistText, ref gameStateTable, false);
		}
		else
		{
			plistText = File.ReadAllText(filePath);
			PListManager.ParsePListFile(plistText, ref gameStateTable, false);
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

	/// <summary>
	/// Copies the bundled state file byte for byte into persistentDataPath, through WWW when the
	/// source is a URL.
	/// </summary>
	private IEnumerator copyGameStateFileToPersistentData()
	{
		string sourcePath = Path.Combine(Application.streamingAssetsPath, gameStateFileName);
		if (sourcePath.Contains("://"))
		{
			WWW www = new WWW(sourcePath);
			yield return www;
			File.WriteAllBytes(Path.Combine(Application.persistentDataPath, gameStateFileName), www.bytes);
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

	/// <summary>
	/// For each entry of "allCars" it builds a CarModel, flags it available or bought from the
	/// state tables "Available" and "isBought", and registers a controller under its car key.
	/// </summary>
	private IEnumerator parseCarModels(Hashtable table)
	{
		ArrayList carsList = HashTableDB.getValueForKey(table, "allCars") as ArrayList;
		foreach (Hashtable carData in carsList)
		{
			CarModel carModel = new CarModel();
			carModel.initWithDic(carData);
			Hashtable boughtItems = (Hashtable)gameStateTable["isBought"];
			Hashtable availableItems = (Hashtable)gameStateTable["Available"];
			if (availableItems.ContainsKey(carModel.carKey))
			{
				carModel.isCarAvailable = true;
			}
			if (boughtItems.ContainsKey(carModel.carKey))
			{
				carModel.isCarBought = true;
				Hashtable upgradedCars = (Hashtable)gameStateTable["upgradedCars"];
				if (upgradedCars.ContainsKey(carModel.carKey))
				{
					Hashtable carUpgrades = (Hashtable)upgradedCars[carModel.carKey];
					if (carUpgrades.Count > 0)
					{
						foreach (DictionaryEntry item in carUpgrades)
						{
						}
					}
				}
			}
			CarModelController carModelController = new CarModelController();
			carModelController.carModel = carModel;
			Singleton<GlobalGameManager>.Instance.carFactory.addCarModelController(carModel.carKey, carModelController);
		}
		yield return null;
	}

	private IEnumerator parsePlayerModels(Hashtable table)
	{
		ArrayList playersList = HashTableDB.getValueForKey(table, "allplayers") as ArrayList;
		foreach (Hashtable playerData in playersList)
		{
			PlayerModel playerModel = new PlayerModel();
			playerModel.initWithDic(playerData);
			Hashtable boughtItems = (Hashtable)gameStateTable["isBought"];
			if (boughtItems.ContainsKey(playerModel.playerKey))
			{
				playerModel.isPlayerBought = true;
			}
			PlayerModelController playerModelController = new PlayerModelController();
			playerModelController.playerModel = playerModel;
			Singleton<GlobalGameManager>.Instance.playerFactory.addPlayerModelController(playerModel.playerKey, playerModelController);
		}
		yield return null;
	}

	/// <summary>
	/// Each top-level key of "Sections" is a section key, passed to the model along with its table.
	/// </summary>
	private IEnumerator parseSectionModel(Hashtable table)
	{
		foreach (string key in table.Keys)
		{
			Hashtable eachSection = (Hashtable)table[key];
			SectionModel sectionModel = new SectionModel();
			sectionModel.initWithDic(eachSection, key);
			SectionModelController sectionController = new SectionModelController();
			sectionController.model = sectionModel;
			Singleton<GlobalGameManager>.Instance.sectionFactory.addLevelModelController(sectionModel.sectionKey, sectionController);
		}
		yield return null;
	}

	/// <summary>
	/// Levels are nested by section key, then level key. A level listed in "unlockedLevels" is
	/// unlocked, and its stored "true" or "false" becomes isWon; any other text makes bool.Parse
	/// throw.
	/// </summary>
	private IEnumerator parseLevelModels(Hashtable table)
	{
		Hashtable unlockedTable = (Hashtable)gameStateTable["unlockedLevels"];
		foreach (string sectionKey in table.Keys)
		{
			Hashtable eachSection = (Hashtable)table[sectionKey];
			foreach (string levelKey in eachSection.Keys)
			{
				Hashtable levelDetailDic = (Hashtable)eachSection[levelKey];
				LevelModel levelModel = new LevelModel();
				levelModel.initWithDic(sectionKey, levelKey, levelDetailDic);
				if (unlockedTable.ContainsKey(levelModel.levelKey))
				{
					levelModel.isUnlocked = true;
					levelModel.isWon = bool.Parse((string)unlockedTable[levelModel.levelKey]);
				}
				LevelModelController levelModelController = new LevelModelController();
				levelModelController.model = levelModel;
				Singleton<GlobalGameManager>.Instance.levelFactory.addLevelModelController(levelModel.levelKey, levelModelController);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Writes to the same persistentDataPath file that initGlobalDataHandler reads, so saved state
	/// is what the next launch loads.
	/// </summary>
	public bool saveGameState(Hashtable stateTable)
	{
		string filePath = Path.Combine(Application.persistentDataPath, gameStateFileName);
		return PListManager.SavePlistToFile(filePath, stateTable);
	}
}
