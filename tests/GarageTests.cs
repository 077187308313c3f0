/*
 * Drives the garage through the main menu with taps and checks prices, owned and equipped keys,
 * the coin balance, the stat dials and the showroom models. Each test opens a fresh game with
 * OpenGarage and reads results from the GameStateController it returns, which starts at 500 coins
 * (3000 added and 1500 spent leaves 2000). The tests tell three ways of paying apart. Coins are
 * taken when the balance covers the price. A store request lands in IAPPlugin.requests when it
 * does not. A rewarded video's payout arrives one frame after its OK is pressed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The garage: bikes and riders, stats dials and skins, opened from the main menu.</summary>
public class GarageTests
{
    /// <summary>
    /// Starts the program, taps the menu's garage button and returns the shared game state, so
    /// every test begins in the garage of a freshly started program.
    /// </summary>
    static GameStateController OpenGarage()
    {
        Program.Start();
        Program.Tap("MainMenuGarageButton");
        return Singleton<GlobalGameManager>.Instance.gameStateController;
    }

    // A text child ("Buy" or "Price") of a garage tag.
    static string Tag(string tag, string child = "Buy") => Engine.Find(tag).transform.Find(child).GetComponent<Text>().text;

    /// <summary>
    /// Reads activeSelf, the object's own flag, so a button counts as shown even if a parent is
    /// hidden.
    /// </summary>
    static bool Active(string name) => Engine.Find(name).activeSelf;

    /// <summary>
    /// True while the cell's Locked child is shown, which marks a rider skin that is not owned.
    /// </summary>
    static bool Locked(int riderSkin) => Engine.Find("RiderSkinCell" + riderSkin).transform.Find("Locked").gameObject.activeSelf;

    /// <summary>
    /// Each dial is an Image whose fillAmount, from 0 to 1, shows a stat of the selected bike.
    /// </summary>
    static float Dial(string name) => Engine.Find(name).GetComponent<Image>().fillAmount;

    /// <summary>
    /// The product id of the most recent store request; Last throws if no request has been made.
    /// </summary>
    static string LastStoreRequest => IAPPlugin.requests.Last();

    [Fact]
    public void BuyingABikeAndARiderWithCoinsTakesThePriceMarksThemBoughtAndEquipsThem()
    {
        GameStateController game = OpenGarage();
        // Half a second of frames lets the showroom set up bike 0, Comet, before its name and
        // dials are read.
        Engine.Run(0.5f);
        Assert.Equal("Comet", Engine.Find("StatsBikeName").GetComponent<Text>().text);
        Assert.Equal(0.4f, Dial("PowerDial"), 3);
        Assert.Equal(0.6f, Dial("HandlingDial"), 3);
        // 251 XP is one more than the 250 that still leaves level 1 (see the unlock-level test),
        // so bike 1 and rider 1 can be bought; 3000 coins on top of the starting 500 gives 3500.
        game.addToCurrentXP(251);
        game.addToCoins(3000);

        Program.Tap("GarageRightButton");
        Engine.Run(0.5f);
        Assert.True(Active("ShowroomBike1") && !Active("ShowroomBike0"));
        Assert.Equal(0.7f, Dial("SpeedDial"), 3);
        Assert.Equal("1500", Tag("GarageBuyButton"));
        // Paying with coins: 3500 - 1500 leaves 2000, and the bike is both marked bought and
        // equipped.
        Program.Tap("GarageBuyButton");
        Assert.Equal(2000, game.getCurrentCoins());
        Assert.True(game.isCarBought("Bike_1"));
        Assert.Equal("Bike_1", game.getEquippedCarKey());

        Program.Tap("RiderCell1");
        Assert.True(Active("ShowroomRider1") && !Active("ShowroomRider0"));
        Assert.Equal("BUY $2000", Tag("GarageBuyRiderButton"));
        // The rider's 2000 takes the balance from 2000 to 0, and it is equipped too.
        Program.Tap("GarageBuyRiderButton");
        Assert.Equal(0, game.getCurrentCoins());
        Assert.True(game.isPlayerBought("Rider_1"));
        Assert.Equal("Rider_1", game.getEquippedPlayerKey());

        // By ad: the bike is bought when the video has been shown; once it is used up there is no offer.
        Program.Tap("GarageRightButton");
        // With 0 coins, the double-video button offers bike 2 for a rewarded video.
        Program.Tap("GarageDoubleVideoButton");
        // OK is found by name among the live buttons and invoked directly; the next assert shows
        // the bike is not yet bought, because the ad's event comes a frame later.
        Object.FindObjectsOfType<Button>().First(b => b.name == "OK").onClick.Invoke();
        Assert.False(game.isCarBought("Bike_2"));
        Engine.Frame();
        Assert.True(game.isCarBought("Bike_2"));
        // A second request finds no video left and shows the NETWORK ERROR title instead of an
        // offer.
        Program.Tap("GarageDoubleVideoButton");
        Assert.Equal("NETWORK ERROR", Engine.Find("Title").GetComponent<Text>().text);
        // Every test ends by requiring Engine.Errors to be empty.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BuyingBikeAndRiderSkinsWithCoinsEquipsThem()
    {
        GameStateController game = OpenGarage();
        // Bike 0 and rider 0 are selected by default, so the skin tabs act on Bike_0 and Rider_0.
        Program.Tap("BikeSkinsTabButton");
        Program.Tap("BikeSkinCell1");
        Assert.Equal("BUY $200", Tag("SkinPriceTag"));
        // Selecting a skin that is not owned already previews it: the showroom bike's texture
        // switches before any purchase.
        Assert.Equal("BikesTex/Textures/0/1", Engine.Find("ShowroomBike0").GetComponentInChildren<MatHandler>().MyMaterials.mainTexture.name);
        Program.Tap("SkinPriceTag");
        // 500 - 200 leaves 300, and the bought skin becomes equipped index 1.
        Assert.Equal(300, game.getCurrentCoins());
        Assert.True(game.isSkinBought("Bike_0", "Skin_1"));
        Assert.Equal(1, game.getEquippedSkinIndex("Bike_0"));

        // A bought rider skin is reselected in the rider list, which equips it; the free one stays owned.
        Program.Tap("RiderSkinsTabButton");
        // Rider skin 0 is owned from the start; skin 1 shows its lock.
        Assert.True(!Locked(0) && Locked(1));
        Program.Tap("RiderSkinCell1");
        Program.Tap("SkinBuyButton");
        // The rider skin costs 250, taking the balance from 300 to 50, and its lock hides at once.
        Assert.Equal(50, game.getCurrentCoins());
        Assert.True(game.isSkinBought("Rider_0", "Skin_1"));
        Assert.False(Locked(1));
        Assert.Equal(1, game.getEquippedSkinIndex("Rider_0"));
        // Reselecting the owned skin 0 equips it for the rider only; the bike keeps skin 1, so
        // equipped skins are kept per item key.
        Program.Tap("RiderSkinCell0");
        Assert.Equal(0, game.getEquippedSkinIndex("Rider_0"));
        Assert.Equal(1, game.getEquippedSkinIndex("Bike_0"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnItemIsBuyableFromItsUnlockLevelOnAndShowsTheRequiredLevelBelowIt()
    {
        GameStateController game = OpenGarage();
        // 250 XP still counts as level 1; the level rises only above 250.
        game.addToCurrentXP(250);
        Assert.Equal(1, game.getCurrentXPLevel());
        Program.Tap("GarageRightButton");
        // Below the required level, the normal buy button is swapped for a variant whose Buy child
        // shows the needed level and whose Price child shows the price. The car model also reports
        // itself unavailable.
        Assert.True(Active("GarageBuyWithoutXpButton") && !Active("GarageBuyButton"));
        Assert.Equal("REQUIRES LEVEL 2", Tag("GarageBuyWithoutXpButton"));
        Assert.Equal("1500", Tag("GarageBuyWithoutXpButton", "Price"));
        Assert.False(Singleton<GlobalGameManager>.Instance.carFactory.getCarModelByIndex(1).getIfAvailable());
        Program.Tap("RiderCell1");
        Assert.True(Active("GarageRiderWithoutXpButton") && !Active("GarageBuyRiderButton"));
        Assert.Equal("REQUIRES LEVEL 2", Tag("GarageRiderWithoutXpButton"));

        // One more XP reaches level 2; the left-then-right taps reselect bike 1 so its buttons are
        // built again for the new level.
        game.addToCurrentXP(1);
        Program.Tap("GarageLeftButton");
        Program.Tap("GarageRightButton");
        Assert.True(Active("GarageBuyButton") && !Active("GarageBuyWithoutXpButton"));
        Assert.True(Singleton<GlobalGameManager>.Instance.carFactory.getCarModelByIndex(1).getIfAvailable());
        Program.Tap("RiderCell1");
        Assert.True(Active("GarageBuyRiderButton") && !Active("GarageRiderWithoutXpButton"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheArrowsStopAtTheFirstAndTheLastBikeAndSkin()
    {
        OpenGarage();
        GaragePanelHandler garage = MainMenuUIHandler.instance.garagePanel;
        // Left at the first bike keeps index 0.
        Program.Tap("GarageLeftButton");
        Assert.Equal(0, garage.currentBikeIndex);
        Assert.True(Active("ShowroomBike0"));
        // Three rights from bike 0 would reach index 3 if the arrow did not stop; it stops at 2,
        // the last bike, which needs level 4.
        for (int i = 0; i < 3; i++)
        {
            Program.Tap("GarageRightButton");
        }
        Assert.Equal(2, garage.currentBikeIndex);
        Assert.Equal("REQUIRES LEVEL 4", Tag("GarageBuyWithoutXpButton"));

        // Two lefts return to bike 0, so the skin arrows act on its skins.
        Program.Tap("GarageLeftButton");
        Program.Tap("GarageLeftButton");
        Program.Tap("BikeSkinsTabButton");
        // Left at the first skin keeps skin 0, which is owned, so no price tag is shown.
        Program.Tap("SkinLeftButton");
        Assert.False(Active("SkinPriceTag"));
        for (int i = 0; i < 3; i++)
        {
            Program.Tap("SkinRightButton");
        }
        // Three rights end on the last skin, priced 400.
        Assert.Equal("BUY $400", Tag("SkinPriceTag"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TooFewCoinsGoToTheStoreWhichGrantsNothing()
    {
        GameStateController game = OpenGarage();
        // 251 XP makes the level-2 items buyable, so only the 500-coin balance blocks these
        // purchases.
        game.addToCurrentXP(251);
        Program.Tap("GarageRightButton");
        // 1500 is more than 500, so the tap sends a store request instead of buying; the rider's
        // 2000 does the same with its own product.
        Program.Tap("GarageBuyButton");
        Assert.Equal("com.example.sku9", LastStoreRequest);
        Program.Tap("RiderCell1");
        Program.Tap("GarageBuyRiderButton");
        Assert.Equal("com.example.sku10", LastStoreRequest);
        // A store request alone grants nothing and changes no equipped key.
        Assert.False(game.isCarBought("Bike_1") || game.isPlayerBought("Rider_1"));
        Assert.Equal("Bike_0", game.getEquippedCarKey());
        Assert.Equal("Rider_0", game.getEquippedPlayerKey());

        // 500 - 400 leaves 100 coins, below the 200 skin price.
        game.addToCoins(-400);
        Program.Tap("GarageLeftButton");
        Program.Tap("BikeSkinsTabButton");
        Program.Tap("BikeSkinCell1");
        Program.Tap("SkinPriceTag");
        Assert.Equal("com.example.sku12", LastStoreRequest);
        Assert.False(game.isSkinBought("Bike_0", "Skin_1"));
        Assert.Equal(100, game.getCurrentCoins());
        // A further second of frames still leaves the balance at 100.
        Engine.Run(1);
        Assert.Equal(100, game.getCurrentCoins());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OnlyOwnedItemsAreEquippedWhenSelected()
    {
        GameStateController game = OpenGarage();
        // Bike 1 and rider 1 are not owned, so selecting them leaves the defaults equipped.
        Program.Tap("GarageRightButton");
        Program.Tap("RiderCell1");
        Assert.Equal("Bike_0", game.getEquippedCarKey());
        Assert.Equal("Rider_0", game.getEquippedPlayerKey());
        Program.Tap("GarageLeftButton");
        Program.Tap("BikeSkinsTabButton");
        // Skins 2 are only previewed; both equipped skin indexes stay 0.
        Program.Tap("BikeSkinCell2");
        Program.Tap("RiderSkinsTabButton");
        Program.Tap("RiderSkinCell2");
        Assert.Equal(0, game.getEquippedSkinIndex("Bike_0"));
        Assert.Equal(0, game.getEquippedSkinIndex("Rider_0"));

        // A completed purchase of the selected bike would call OnBuyBikePlayer; then selecting an owned bike equips it.
        Program.Tap("GarageRightButton");
        // Calling OnBuyBikePlayer directly equips bike 1, and the later taps show it now counts as
        // owned.
        MainMenuUIHandler.instance.garagePanel.OnBuyBikePlayer();
        Assert.Equal("Bike_1", game.getEquippedCarKey());
        // Moving to owned bike 0 equips it, and moving back to bike 1 equips that one again.
        Program.Tap("GarageLeftButton");
        Assert.Equal("Bike_0", game.getEquippedCarKey());
        Program.Tap("GarageRightButton");
        Assert.Equal("Bike_1", game.getEquippedCarKey());
        // Bike 2 is not owned, so moving onto it leaves Bike_1 equipped.
        Program.Tap("GarageRightButton");
        Assert.Equal("Bike_1", game.getEquippedCarKey());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TooFewCoinsForARiderSkinOfferTheCoinPackThatTheBikePricePicks()
    {
        GameStateController game = OpenGarage();
        // Coins drop from 500 to 0, so the rider skin cannot be paid for.
        game.addToCoins(-500);
        Program.Tap("RiderSkinsTabButton");
        Program.Tap("RiderSkinCell1");
        // Bike_0's model; its price entry in myHash is overwritten below to steer which coin pack
        // is offered.
        CarModel bike = Singleton<GlobalGameManager>.Instance.carFactory.getCarModelControllerForKey("Bike_0").carModel;
        (int price, string text, int sku)[] packs =
        {
            (9999, "Purchase 10000$ Cash From Shop", 1),
            (10000, "Purchase 40000$ Cash From Shop", 2),
            (40000, "Purchase 200000$ Cash From Shop", 3),
            (100000, "Purchase 200000$ Cash From Shop", 4)
        };
        // Each round sets a bike price and expects a dialog text and product number: 9999 gives
        // pack 1, 10000 pack 2, 40000 pack 3 and 100000 pack 4. The pack offered for a rider skin
        // follows the bike's price.
        foreach ((int price, string text, int sku) in packs)
        {
            bike.myHash["price"] = price;
            Program.Tap("SkinBuyButton");
            Assert.True(Active("BuyMoreCoinsDialog"));
            Assert.Equal(text, Engine.Find("BuyMoreCoinsDialog").GetComponentInChildren<Text>().text);
            // The buy tap closes the dialog and requests the pack; the next round reopens it with
            // SkinBuyButton.
            Program.Tap("BuyCoinsButton");
            Assert.False(Active("BuyMoreCoinsDialog"));
            Assert.Equal("com.example.sku" + sku, LastStoreRequest);
        }
        // Four store requests leave the skin unbought and the balance at 0.
        Assert.False(game.isSkinBought("Rider_0", "Skin_1"));
        Assert.Equal(0, game.getCurrentCoins());
        Assert.Empty(Engine.Errors);
    }
}
