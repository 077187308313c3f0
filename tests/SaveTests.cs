/*
 * Starts the game headless, changes progress through GameStateController and checks the result
 * twice: in the plist file on disk, and again after a second start that reads that same folder.
 * Program.Start returns the save folder, and passing that folder back makes the second start load
 * that save. ReadSave parses the file directly, so it shows what was actually written rather than
 * what is held in memory. The remaining tests check the XP level maths on a bare controller, how
 * counters clamp at zero, and the default skin and level values.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Progress is kept on disk and read back; the rules of GameStateController it rests on.</summary>
public class SaveTests
{
    /// <summary>
    /// Reads the save into a new table, so a test can inspect the file apart from the running
    /// game's state.
    /// </summary>
    static Hashtable ReadSave(string folder)
    {
        Hashtable saved = new Hashtable();
        PListManager.ParsePListFile(File.ReadAllText(Path.Combine(folder, "GameStateData.plist")), ref saved, false);
        return saved;
    }

    [Fact]
    public void AChangeIsOnDiskAndComesBackOnASecondStart()
    {
        string folder = Program.Start();
        GameStateController state = Singleton<GlobalGameManager>.Instance.gameStateController;
        // From the default 500 coins this gives 750, and the later car and skin purchases are
        // expected to leave that total unchanged.
        state.addToCoins(250);
        state.addToCurrentXP(120);
        state.buyThisCar("Bike_1");
        state.setEquippedCar("Bike_1");
        state.setEquippedSkin("Bike_1", "Skin_2");
        state.buyThisSkin("Bike_1", "Skin_2");
        // Won 0_0, won 0_1, then 0_0 won again: each win unlocks the next level.
        state.setIsLevelWon("0_0", "true");
        state.unlockThisLevel("0_1");
        state.setIsLevelWon("0_1", "true");
        state.unlockThisLevel("0_2");
        // Unlocking 0_1 again must not clear its won flag, which the check on getIfWon below
        // relies on.
        state.unlockThisLevel("0_1");

        Hashtable saved = ReadSave(folder);
        Assert.Equal("750", saved["gold"]);
        Assert.Equal("Bike_1", saved["equippedCar"]);
        Assert.True(((Hashtable)saved["isBought"]).ContainsKey("Bike_1"));
        Assert.Equal("true", ((Hashtable)saved["unlockedLevels"])["0_1"]);

        // Second start on the same folder, so every value read below has to come from the saved
        // file.
        Program.Start(folder);
        GlobalGameManager game = Singleton<GlobalGameManager>.Instance;
        state = game.gameStateController;
        Assert.Equal(750, state.getCurrentCoins());
        Assert.Equal(120, state.getCurrentXP());
        Assert.Equal("Bike_1", state.getEquippedCarKey());
        // The skin named Skin_2 is expected to map to index 2.
        Assert.Equal(2, state.getEquippedSkinIndex("Bike_1"));
        Hashtable bike = (Hashtable)((Hashtable)Singleton<GlobalDataHandler>.Instance.gameStateTable["upgradedCars"])["Bike_1"];
        Assert.Equal(true, ((Hashtable)bike["BoughtSkins"])["Skin_2"]);
        Assert.Equal(1500, game.carFactory.getCarModelControllerForKey("Bike_1").getPrice());
        Assert.True(game.carFactory.getCarModelControllerForKey("Bike_1").carModel.isCarBought);
        Assert.True(game.levelFactory.getLevelControllerByKey("0_1").getIfWon());
        Assert.True(game.levelFactory.getLevelControllerByKey("0_0").getIfWon());
        Assert.Equal("750", Engine.Find("HudCoins").GetComponent<UnityEngine.UI.Text>().text);
        Program.Tap("MainMenuPlayButton");
        // After the play tap, the third level cell is expected to be the selected one.
        Assert.True(Engine.Find("LevelCell2").transform.Find("Selected").gameObject.activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void XpLevelCountsThresholdsStrictlyExceededAndProgressIsWithinTheLevel()
    {
        // Init and the two assign calls are enough here, so no game start is needed.
        GameStateController state = new GameStateController();
        state.Init();
        state.assignStateModel(new Hashtable { { "xp", "25" }, { "isBought", new Hashtable() } });
        state.AssignXpModel(new Hashtable { { "levels", new ArrayList { 10, 20, 30 } } });
        // Level 2 because 25 exceeds both 10 and 20, and 15 equals 25 minus 10.
        Assert.Equal(2, state.getCurrentXPLevel());
        Assert.Equal(15, state.currentXplevelProgress());
        Assert.Equal(30, state.getXPLevelMax());
        // The first call reports the level change and the second returns false, so the check
        // consumes the change.
        Assert.True(state.isXpLevelUpgraded());
        Assert.False(state.isXpLevelUpgraded());

        state.assignStateModel(new Hashtable { { "xp", "20" }, { "isBought", new Hashtable() } });
        // 20 only equals the threshold 20 and does not exceed it, so the level stays at 1.
        Assert.Equal(1, state.getCurrentXPLevel());
    }

    [Fact]
    public void CountersClampAtZeroExceptCoins()
    {
        Program.Start();
        GameStateController state = Singleton<GlobalGameManager>.Instance.gameStateController;
        state.addToNitro(-500);
        state.addToCurrentLives(-10);
        state.addToCurrentXP(-5);
        state.addToCoins(-600);
        Assert.Equal(0, state.getCurrentNitro());
        Assert.Equal(0, state.getCurrentLives());
        Assert.Equal(0, state.getCurrentXP());
        // Coins are not clamped, so 500 minus 600 gives -100.
        Assert.Equal(-100, state.getCurrentCoins());
    }

    [Fact]
    public void SkinAndLevelDefaults()
    {
        string folder = Program.Start();
        GameStateController state = Singleton<GlobalGameManager>.Instance.gameStateController;
        Assert.Equal("2_0", state.getEquippedSkinsKey("Bike_2"));
        Assert.Equal(0, state.getEquippedSkinIndex("Bike_2"));
        Assert.True(state.isSkinBought("Bike_2", "Skin_0"));
        Assert.False(state.isSkinBought("Bike_2", "Skin_1"));
        // A bike with no entry reports even its default skin as not bought.
        Assert.False(state.isSkinBought("Bike_9", "Skin_0"));
        state.buyThisSkin("Bike_2", "Skin_1");
        Assert.True(state.isSkinBought("Bike_2", "Skin_1"));

        state.setIsLevelWon("0_0", "false");
        // Marking a level as not won leaves its unlocked flag true in the saved file.
        Assert.Equal("true", ((Hashtable)ReadSave(folder)["unlockedLevels"])["0_0"]);
    }
}
