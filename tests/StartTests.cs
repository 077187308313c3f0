/*
 * Checks a first start with an empty folder: the save file is created, bundled car, level and
 * player data load, and the main menu scene opens. It also checks the defaults from the bundled
 * data, namely 500 coins, an XP maximum of 100 and only level 0_0 unlocked, plus the coin text on
 * the HUD.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start loads the save and the bundled data; a tap opens the main menu.</summary>
public class StartTests
{
    [Fact]
    public void FirstStartCopiesTheSaveLoadsTheDataAndOpensTheMainMenu()
    {
        string folder = Program.Start();
        GlobalGameManager game = Singleton<GlobalGameManager>.Instance;

        Assert.True(File.Exists(Path.Combine(folder, "GameStateData.plist")));
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.NotNull(game.carFactory.getCarModelByIndex(2));
        // Only three car models exist, at indices 0 to 2.
        Assert.Null(game.carFactory.getCarModelByIndex(3));
        Assert.Equal(5, game.levelFactory.allLevelModelControllers.Count);
        Assert.NotNull(game.playerFactory.getPlayerModelByIndex(1));
        Assert.True(game.levelFactory.getLevelControllerByKey("0_0").getIfUnlocked());
        Assert.False(game.levelFactory.getLevelControllerByKey("0_1").getIfUnlocked());
        Assert.Equal(500, game.gameStateController.getCurrentCoins());
        Assert.Equal(100, game.gameStateController.getXPLevelMax());
        Assert.Equal("500", Engine.Find("HudCoins").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Empty(Engine.Errors);
    }
}
