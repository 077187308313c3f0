/*
 * Builds the contents of the "Splash" and "MainMenu" scenes and three prefabs, and registers them
 * with Engine. Register makes the prefab templates once and hands Engine a builder delegate per
 * scene name; the MainMenu closure captures those templates. Each builder creates objects through
 * Build, fills the fields the game scripts read and wires button listeners to handler methods
 * bound at build time. Scroll, Cells, Tag and Dialog build the repeated shapes. Nearly every panel
 * starts inactive, so what shows first is decided by the scripts that later activate it.
 */
using AudienceNetwork;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Video;

/// <summary>
/// The scenes "Splash" and "MainMenu" and the menu prefabs, built with the objects, children and references a scene
/// file would hold. Persistent managers come from the scenes: gift, sound and text styles from "Splash"; the HUD,
/// stats, shop, settings and loading screen (PermenentUIPanelHandler) from "MainMenu".
/// </summary>
public static class MenuScenes
{
    // As StaticData.plist holds them: bikes, riders, skins per bike or rider, levels.
    internal const int Bikes = 3, Riders = 2, Skins = 3, Levels = 5;

    /// <summary>
    /// The prefabs are built here, before any scene is added. The MainMenu delegate captures them,
    /// so every build of that scene points its handlers at the same three template objects.
    /// </summary>
    public static void Register()
    {
        GameObject sectionIcon = Engine.Prefab(SectionIcon);
        // The template cell is built with no parent and index 0, so its ScrollBarValues is (0, 0);
        // the popup's own cells get their indices in SectionPanel.
        GameObject levelCell = Engine.Prefab(() => LevelCell("LevelCell", null, 0));
        GameObject arenaCell = Engine.Prefab(ArenaCell);
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("MainMenu", () => MainMenu(sectionIcon, levelCell, arenaCell));
    }

    static void Splash()
    {
        // Every Splash child below is parented to this root through t.
        Splash splash = Build.Add<Splash>("Splash");
        Transform t = splash.transform;
        splash.levelName = "MainMenu";
        // The chained assignment makes logopanel and LogoObject refer to the same GameObject, so
        // showing or hiding one shows or hides the other.
        splash.logopanel = splash.LogoObject = Build.Image("Logo", t).gameObject;
        splash.timepassStrings = Build.Text("LoadingText", t);
        Build.Add<Slider>("LoadingSlider", t);
        // The listener is the method of this splash instance, bound now. A second Splash object
        // would not receive the tap.
        splash.TapToStart = Build.Button("TapToStartButton", t, splash.OnTapToStartClick);
        // The cutscene panel starts hidden, so its start button stays hidden with it until the
        // panel is activated.
        splash.cutscenePanel = Build.Obj("CutscenePanel", t, false);
        Build.Button("StartCutSceneButton", splash.cutscenePanel.transform, splash.StartCutSceneButton);

        GlobalGiftManager gift = Build.Add<GlobalGiftManager>("GlobalGiftManager");
        // The gift canvas starts inactive. Everything built under c stays hidden until it is
        // activated, whatever each child's own state.
        gift.canvas = Build.Add<Canvas>("GiftCanvas", gift.transform, false).gameObject;
        Transform c = gift.canvas.transform;
        gift.giftImage = Build.Image("GiftImage", c, false);
        // giftPanels takes its length from rewards, so giftPanels[i] always carries the text
        // rewards[i]; adding a reward adds a panel.
        string[] rewards = { "+2 LIVES", "+200 NITRO", "+500 COINS" };
        gift.giftPanels = new GameObject[rewards.Length];
        for (int i = 0; i < rewards.Length; i++)
        {
            gift.giftPanels[i] = Build.Obj("GiftPanel" + i, c, false);
            Build.Text("GiftReward", gift.giftPanels[i].transform, rewards[i]);
        }
        // Build.Text has no active parameter, so the claim text is built active and hidden on the
        // next line.
        gift.giftClaimText = Build.Text("GiftClaimText", c, "YOU GOT A GIFT!").gameObject;
        gift.giftClaimText.SetActive(false);
        gift.giftClaimButton = Build.Button("GiftClaimButton", c, gift.claimButtonPressed, false).gameObject;
        gift.closeButton = Build.Button("GiftCloseButton", c, gift.closeButtonPressed, false).gameObject;
        gift.timerPanel = Build.Obj("GiftTimerPanel", c, false);
        gift.timerText = Build.Text("GiftTimer", gift.timerPanel.transform, "-");

        SoundManager sound = Build.Add<SoundManager>("SoundManager");
        // Only the background source loops; sfxSource keeps the AudioSource default.
        sound.bgSource = Build.Add<AudioSource>("BgSource", sound.transform);
        sound.bgSource.loop = true;
        sound.sfxSource = Build.Add<AudioSource>("SfxSource", sound.transform);
        // Resources.Load returns null when no clip exists at the path, and then the field is
        // simply left null.
        sound.mainMenuBg = Resources.Load<AudioClip>("Sounds/MainMenuBg");
        sound.gamePlayBg = Resources.Load<AudioClip>("Sounds/GamePlayBg");

        // One style per TextStyles value: Title, Heading, Body, Button.
        Build.Add<GameUIStyleManager>("GameUIStyleManager").styles = new[]
        {
            new Style { fontSize = 64, fontColor = Color.white, ifOutline = true, outlineColor = Color.black },
            new Style { fontSize = 40, fontColor = Color.white, ifShadow = true, shadowColor = Color.black },
            new Style { fontSize = 28, fontColor = Color.white },
            new Style { fontSize = 32, fontColor = Color.black }
        };
    }

    static void MainMenu(GameObject sectionIcon, GameObject levelCell, GameObject arenaCell)
    {
        // The persistent UI is built before the menu canvas, so the HUD, shop, stats and loading
        // screen exist by the time the menu objects are created.
        Permanent();
        MainMenuUIHandler menu = Build.Add<MainMenuUIHandler>("MainMenuCanvas");
        Transform ui = menu.transform;
        // The Canvas and the button AudioSource sit on the same object as MainMenuUIHandler, so ui
        // is both the canvas root and the handler's transform.
        menu.gameObject.AddComponent<Canvas>();
        menu.ButtonAS = menu.gameObject.AddComponent<AudioSource>();

        menu.mainMenuPanel = Build.Add<MainMenuPanelHandler>("MainMenuPanel", ui);
        string[] buttons = { "Play", "Arena", "Garage", "Settings", "Shop" };
        Button[] mainButtons = new Button[buttons.Length];
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each lambda captures its own copy of the index. Capturing i directly would make
            // every button call buttonPressed(5), the loop's final value.
            int index = i;
            // Names are built from the array. For example, i = 0 gives "MainMenuPlayButton", whose
            // tap calls buttonPressed(0).
            mainButtons[i] = Build.Button("MainMenu" + buttons[i] + "Button", menu.mainMenuPanel.transform, () => menu.mainMenuPanel.buttonPressed(index));
            Build.Text("Label", mainButtons[i].transform, buttons[i].ToUpper());
        }
        // The indices follow the buttons array: 0 Play gets the fill tweener, 1 Arena and 2 Garage
        // get the pulsators.
        Build.Image("PlayButtonFill", mainButtons[0].transform).gameObject.AddComponent<ButtonFillTweener>();
        menu.arenaButtonPulsator = mainButtons[1].gameObject.AddComponent<Pulsator>();
        menu.carButtonPulsator = mainButtons[2].gameObject.AddComponent<Pulsator>();
        Build.Add<AdmobNativeAd>("AdmobNativeAd", menu.mainMenuPanel.transform).gameObject.AddComponent<CanvasRenderer>();
        InfoPanel info = Build.Add<InfoPanel>("InfoPanel", menu.mainMenuPanel.transform);
        // Two info pages, each a Text object. Both are built active.
        info.childPanels = new[] { Build.Text("InfoPage0", info.transform, "Capture the flag and score it in the goal.").gameObject, Build.Text("InfoPage1", info.transform, "Your laser trail destroys the enemies.").gameObject };
        // The field holds the OK button's Image, not the Button. The tap calls info.showPanel.
        info.okButtonImage = Build.Button("InfoPanelOkButton", info.transform, () => info.showPanel()).image;

        // Each helper builds its panel inactive and returns the handler stored in the menu field.
        menu.sectionPanel = SectionPanel(ui, sectionIcon, levelCell);
        menu.arenaSelectionPanel = ArenaPanel(ui, arenaCell);
        menu.garagePanel = Garage(ui);
        menu.tutorialPanel = Tutorial(ui);

        Transform showroom = Build.Obj("Showroom", ui).transform;
        // The array length follows the Bikes count. Only bike 0 starts active; the others are
        // built hidden.
        menu.showroomBikes = new GameObject[Bikes];
        for (int i = 0; i < Bikes; i++)
        {
            menu.showroomBikes[i] = Build.Obj("ShowroomBike" + i, showroom, i == 0);
            // Each body gets its own material named by index, for example "Bike_2" for the third
            // bike.
            Build.Add<MatHandler>("Body", menu.showroomBikes[i].transform).MyMaterials = new Material { name = "Bike_" + i };
        }
        menu.showroomRiders = new GameObject[Riders];
        for (int i = 0; i < Riders; i++)
        {
            menu.showroomRiders[i] = Build.Obj("ShowroomRider" + i, showroom, i == 0);
            Build.Add<MatHandler>("Body", menu.showroomRiders[i].transform).MyMaterials = new Material { name = "Rider_" + i };
        }

        LanletraMessagingSystem messages = Build.Add<LanletraMessagingSystem>("MessagingCanvas");
        // The OK/cross dialog starts hidden. Its four children are found only by name, since no
        // field receives them.
        Transform dialog = Build.Obj("Panel_Ok_Cross", messages.transform, false).transform;
        Build.Text("Title", dialog);
        Build.Text("Message", dialog);
        // These buttons get no listener here.
        Build.Button("OK", dialog);
        Build.Button("Cross", dialog);
    }

    // The UI kept across scenes; a copy brought by a later load of "MainMenu" removes itself.
    static void Permanent()
    {
        // Everything below is parented to p or nested under it.
        PermenentUIPanelHandler permanent = Build.Add<PermenentUIPanelHandler>("PermanentUI");
        Transform p = permanent.transform;
        HudPanelHandler hud = permanent.hud = Build.Add<HudPanelHandler>("HUD", p);
        // The HUD texts live under hudPanel, not directly under the HUD handler's object.
        hud.hudPanel = Build.Obj("HudPanel", hud.transform);
        Transform h = hud.hudPanel.transform;
        hud.windowTitle = Build.Text("HudTitle", h);
        hud.coinText = Build.Text("HudCoins", h);
        hud.livesText = Build.Text("HudLives", h);
        hud.fuelText = Build.Text("HudNitro", h);
        hud.xpLevelText = Build.Text("HudXpLevel", h);
        hud.XpLoading = Build.Image("HudXpBar", h);
        hud.backButton = Build.Button("HudBackButton", h, hud.backButtonPressed).gameObject;
        hud.removeAds = Build.Button("RemoveAdsButton", h, hud.removeAdsPressed).gameObject;
        Build.Button("AddCoinsButton", h, hud.ShowAdForAddCoins);
        Build.Button("AddNitroButton", h, hud.ShowAdForAddNitro);
        Build.Button("AddLivesButton", h, hud.ShowAdForAddLives);
        // The lambda reads hud.SettingPanel at tap time, so it still works although that field is
        // assigned only further down.
        Build.Button("HudSettingsButton", h, () => hud.SettingPanel.SetActive(true));
        // Dialogs and settings sit beside the HUD, so they also show in the race, where the HUD is hidden.
        hud.AdNotAvailableDialog = Dialog("AdNotAvailableDialog", p, "AD NOT AVAILABLE\nNo video ad is ready. Check your network.");
        // OK hides the dialog first and then calls HandleTimeScale.
        Build.Button("AdNotAvailableOkButton", hud.AdNotAvailableDialog.transform, () => { hud.AdNotAvailableDialog.SetActive(false); hud.HandleTimeScale(); });

        // The settings panel starts inactive, and two handlers share this one object.
        hud.SettingPanel = Build.Obj("SettingPanel", p, false);
        Transform s = hud.SettingPanel.transform;
        SettingOfSoundManager toggles = hud.SettingPanel.AddComponent<SettingOfSoundManager>();
        SettingHandler sliders = hud.SettingPanel.AddComponent<SettingHandler>();
        toggles.audioSound = Build.Add<Toggle>("MusicToggle", s);
        // The toggle's bool is ignored; the handler is called with no arguments.
        toggles.audioSound.onValueChanged.AddListener(on => toggles.OnMusicValueChange());
        toggles.sfxSound = Build.Add<Toggle>("SfxToggle", s);
        toggles.sfxSound.onValueChanged.AddListener(on => toggles.OnSfxValueChange());
        // The chained assignment gives both handlers the same slider, so toggles.musicBar and
        // sliders.SoundSlider are one object.
        toggles.musicBar = sliders.SoundSlider = Build.Add<Slider>("MusicSlider", s);
        // Unlike the toggles, the slider passes its float value straight to OnSoundChange.
        sliders.SoundSlider.onValueChanged.AddListener(sliders.OnSoundChange);
        toggles.sfxBar = sliders.SfxSlider = Build.Add<Slider>("SfxSlider", s);
        sliders.SfxSlider.onValueChanged.AddListener(sliders.OnSfxChange);
        TextPic privacy = Build.Add<TextPic>("PrivacyLink", s);
        privacy.text = "Read our <a href=privacy>privacy policy</a>.";
        // The hyperlinkName must equal the href in the text above for HrefManager to pair the link
        // with its URL.
        privacy.gameObject.AddComponent<HrefManager>().hyperLinkDetails.Add(new HyperLinkDetails { hyperlinkName = "privacy", hyperlinkURL = "https://example.com/privacy" });
        Build.Button("SettingsCloseButton", s, () => hud.SettingPanel.SetActive(false));

        // The stats panel is created inactive; its dials are Images built active under it.
        CarStatePanelHandler stats = permanent.carStatsPanel = Build.Add<CarStatePanelHandler>("CarStatsPanel", p, false);
        stats.carName = Build.Text("StatsBikeName", stats.transform);
        stats.LivesText = Build.Text("StatsLives", stats.transform);
        stats.powerSprite = Build.Image("PowerDial", stats.transform);
        stats.durabilitySprite = Build.Image("DurabilityDial", stats.transform);
        stats.speedSprite = Build.Image("SpeedDial", stats.transform);
        stats.nitroSprite = Build.Image("NitroDial", stats.transform);
        stats.handlingSprite = Build.Image("HandlingDial", stats.transform);

        // Product buttons by id: -1 remove ads, 0 to 3 coin packs, 4 all levels, 5 all bikes, 6 everything (the last
        // one is AllUnlockButton).
        ShopPanelHandler shop = permanent.shopPanel = Build.Add<ShopPanelHandler>("ShopPanel", p, false);
        string[] products = { "ShopRemoveAdsButton", "ShopCoins0Button", "ShopCoins1Button", "ShopCoins2Button", "ShopCoins3Button", "ShopUnlockAllLevelsButton", "ShopUnlockAllBikesButton", "ShopUnlockAllButton" };
        for (int i = 0; i < products.Length; i++)
        {
            // The id is shifted by one so the ids run from -1 to 6. For example, i = 0 gives -1
            // (remove ads) and i = 7 gives 6.
            int id = i - 1;
            // AllUnlockButton is overwritten on every pass, so only the last button's object stays
            // in the field.
            shop.AllUnlockButton = Build.Button(products[i], shop.transform, () => shop.iapButtonPressed(id)).gameObject;
        }
        Build.Button("ShopNoThanksButton", shop.transform, shop.noThanksButtonPressed);
        Build.Button("ShopDoneButton", shop.transform, shop.doneButtonPressed);
        Build.Button("ShopDoubleOrNothingButton", shop.transform, shop.doubleOrNothingButtonPressed);

        // The loading screen is a hidden dialog whose single text reads "LOADING...".
        permanent.loadingScreen = Dialog("LoadingScreen", p, "LOADING...");
    }

    static SectionPanelHandler SectionPanel(Transform ui, GameObject sectionIcon, GameObject levelCell)
    {
        // The section panel starts inactive; all its children below are built under t.
        SectionPanelHandler section = Build.Add<SectionPanelHandler>("SectionPanel", ui, false);
        Transform t = section.transform;
        section.sectionIconPrefab = sectionIcon;
        section.scrollView = Scroll("SectionScroll", t);
        // The items array holds only the scroll view's object.
        section.SectionPanelItems = new[] { section.scrollView.gameObject };
        Build.Button("SectionsButton", t, section.makeAndPopulateLevelIcons);
        Build.Button("UnlockAllLevelsButton", t, section.OnAllLevelInappButtonClick);
        Build.Button("SectionGarageButton", t, section.OnGarageClick);

        // Both the dialog background and the item inside it start hidden, so showing the dialog
        // means activating both.
        section.StartMissionDialogBG = Build.Image("StartMissionDialogBG", t, false).gameObject;
        section.StartMissionDialogItem = Build.Obj("StartMissionDialogItem", section.StartMissionDialogBG.transform, false);
        Transform d = section.StartMissionDialogItem.transform;
        section.HeadingText = Build.Text("DialogHeading", d);
        section.TutorialItem = Build.Text("DialogTutorialNote", d, "Learn to ride, capture and score.").gameObject;
        section.NotTutorialItem = Build.Text("DialogMissionNote", d, "Capture the flags before the enemies do.").gameObject;
        section.FlagText = Build.Text("DialogFlags", d);
        section.EnemyText = Build.Text("DialogEnemies", d);
        section.EnemyNameText = Build.Text("DialogEnemyName", d);
        section.PlayerImage = Build.Image("DialogPlayerImage", d);
        section.EnemyImage = Build.Image("DialogEnemyImage", d);
        Build.Button("PlayMissionButton", d, section.OnPlayMissionClick);
        Build.Button("CloseStartMissionButton", d, section.OnCloseStartMissionPanel);

        // The popup is built active but stays hidden while its inactive parent section is.
        SectionPopup popup = section.sectionPopup = Build.Add<SectionPopup>("SectionPopup", t);
        Transform pt = popup.transform;
        // The popup references its section, and its start and unlock buttons call the section's
        // methods rather than the popup's.
        popup.sectionPanel = section;
        popup.levelCellPrefab = levelCell;
        popup.BgImage = Build.Image("PopupBackground", pt);
        popup.arenaThumb = Build.Image("ArenaThumb", pt);
        popup.ArenaText = Build.Text("ArenaName", pt);
        popup.EnemyText = Build.Text("PopupEnemies", pt);
        popup.FlagText = Build.Text("PopupFlags", pt);
        popup.RewardText = Build.Text("PopupReward", pt);
        popup.bikeName = Build.Text("PopupBikeName", pt);
        popup.BikeThumbNail = Build.Image("PopupBikeThumb", pt);
        // These sprites are created in code with names only and are not shown by any object here.
        popup.GreenSprite = new Sprite { name = "Green" };
        popup.GraySprite = new Sprite { name = "Gray" };
        Button start = Build.Button("StartMissionButton", pt, section.startMissionButtonPressed);
        popup.StartMissionImage = start.image;
        popup.StartMissionText = Build.Text("StartMissionText", start.transform, "PLAY MISSION");
        // The unlock button starts hidden.
        popup.UnlockButton = Build.Button("UnlockLevelButton", pt, section.UnlockThisLevelInappButton, false).gameObject;
        popup.scrollView = Scroll("LevelScroll", pt);
        // Five cells go into the popup's scroll content. Index 0 to 4 gives ScrollBarValues x of
        // 0, 0.25, 0.5, 0.75 and 1.
        for (int i = 0; i < Levels; i++)
        {
            // LevelCell returns the GameObject, so the component is fetched again to fill
            // allCells.
            popup.allCells.Add(LevelCell("LevelCell" + i, popup.scrollView.content, i).GetComponent<SmallLevelCellUI>());
        }
        // The follower sits on the section's scroll view, targets the popup and uses multipliers
        // of 1 on both axes.
        ScrollViewTest follow = section.scrollView.gameObject.AddComponent<ScrollViewTest>();
        follow.scrollRect = section.scrollView;
        follow.Target = popup.gameObject;
        follow.XMul = follow.YMul = 1;
        return section;
    }

    static GameObject SectionIcon()
    {
        // The icon root is a parentless button; its listener is added after SectionIcon exists,
        // since Build.Button needs the method when it runs.
        Button button = Build.Button("SectionIconButton", null);
        Transform t = button.transform;
        SectionIcon icon = button.gameObject.AddComponent<SectionIcon>();
        button.onClick.AddListener(icon.buttonPressed);
        icon.mainThumb = Build.Image("Thumb", t);
        icon.titleText = Build.Text("SectionTitle", t);
        // Selected starts hidden and NonSelected shown.
        icon.selected = Build.Obj("Selected", t, false);
        icon.nonSelected = Build.Obj("NonSelected", t);
        icon.henchManScroll = Scroll("HenchmanScroll", t);
        // The lock and defeated marks start hidden; the fields store their GameObjects.
        icon.lockedSprite = Build.Image("Locked", t, false).gameObject;
        icon.DefeatedImage = Build.Image("Defeated", t, false).gameObject;
        return button.gameObject;
    }

    // The thumbnail is the cell's button; SmallLevelCellUI adds its listener itself.
    static GameObject LevelCell(string name, Transform parent, int index)
    {
        // The cell root holds SmallLevelCellUI; its thumbnail button is a child named after the
        // cell.
        SmallLevelCellUI cell = Build.Add<SmallLevelCellUI>(name, parent);
        cell.characterThumbNail = Build.Button(name + "Button", cell.transform).image;
        cell.LockImage = Build.Image("Lock", cell.transform, false).gameObject;
        cell.CurrentSelected = Build.Image("Selected", cell.transform, false).gameObject;
        // Dividing by Levels - 1f keeps the division in floats. With Levels = 5, index 3 gives
        // 0.75; integer division would give 0 for every index below 4.
        cell.ScrollBarValues = new Vector2(index / (Levels - 1f), 0);
        return cell.gameObject;
    }

    static ArenaSelectionPanelHandler ArenaPanel(Transform ui, GameObject arenaCell)
    {
        // The arena panel starts inactive; cellPrefab is the shared ArenaCell template.
        ArenaSelectionPanelHandler arena = Build.Add<ArenaSelectionPanelHandler>("ArenaSelectionPanel", ui, false);
        arena.cellPrefab = arenaCell;
        arena.scrollRect = Scroll("ArenaScroll", arena.transform);

        FacebookNativeAd ad = Build.Add<FacebookNativeAd>("FacebookNativeAd", arena.transform);
        Transform t = ad.transform;
        // The ad root gets a CanvasRenderer beside the ad component.
        ad.gameObject.AddComponent<CanvasRenderer>();
        ad.bg = Build.Image("AdBackground", t).gameObject;
        ad.advertiserName = Build.Text("AdAdvertiser", t);
        ad.socialContext = Build.Text("AdSocialContext", t);
        ad.body = Build.Text("AdBody", t);
        ad.status = Build.Text("AdStatus", t);
        // The "Sponsored" text is built active, then hidden.
        ad.sponsored = Build.Text("AdSponsored", t, "Sponsored");
        ad.sponsored.gameObject.SetActive(false);
        ad.mediaView = Build.Image("AdMedia", t).gameObject;
        ad.iconImage = Build.Image("AdIcon", t).gameObject;
        // The call-to-action button gets no listener and starts hidden.
        ad.callToActionButton = Build.Button("AdCallToActionButton", t, null, false);
        Build.Add<AdChoices>("AdChoices", t);
        return arena;
    }

    // Play and video-unlock get their listeners from ArenaSelectionUICell itself.
    static GameObject ArenaCell()
    {
        ArenaSelectionUICell cell = Build.Add<ArenaSelectionUICell>("ArenaCell");
        // The tween component sits on the cell root beside ArenaSelectionUICell.
        cell.tweenAnimation = cell.gameObject.AddComponent<DOTweenAnimation>();
        cell.levelImage = Build.Image("LevelImage", cell.transform);
        cell.titleText = Build.Text("ArenaTitle", cell.transform);
        // Both buttons are stored as GameObjects with no listeners from here.
        cell.videoUnlockBtn = Build.Button("ArenaVideoUnlockButton", cell.transform).gameObject;
        cell.playNowBtn = Build.Button("ArenaPlayButton", cell.transform).gameObject;
        return cell.gameObject;
    }

    // The garage and skin handlers share the panel object, as GaragePanelHandler.Start expects.
    static GaragePanelHandler Garage(Transform ui)
    {
        // The panel starts inactive. Both handlers are added to this object and then linked to
        // each other.
        GameObject panel = Build.Obj("GaragePanel", ui, false);
        Transform t = panel.transform;
        GaragePanelHandler garage = panel.AddComponent<GaragePanelHandler>();
        SkinPanelHandler skin = panel.AddComponent<SkinPanelHandler>();
        garage.skinPanel = skin;
        skin.garagePanel = garage;

        // The cells stay active: the scripts write their price labels through GetComponentInChildren, which finds
        // active texts only; the mode items below are what the tabs show and hide.
        garage.scrollRectBikes = Scroll("BikeScroll", t);
        // Each bike cell's tap passes its index to carButtonClicked, so "BikeCell1" calls
        // carButtonClicked(1).
        garage.allBikeCells = Cells("BikeCell", Bikes, garage.scrollRectBikes.content, garage.carButtonClicked);
        garage.ScrollRectPlayer = Scroll("RiderScroll", t);
        garage.allPlayerCells = Cells("RiderCell", Riders, garage.ScrollRectPlayer.content, garage.PlayerButtonClicked);
        garage.AllCarPanelItems = new[] { Build.Text("BikesTitle", t, "BIKES").gameObject };
        garage.AllPlayerPanelItems = new[] { Build.Text("RidersTitle", t, "RIDERS").gameObject };
        // A single video-ad button, hidden, always passes 0.
        garage.allVideoAdButton = new[] { Build.Button("GarageVideoAdButton", t, () => garage.videoAdButtonPressed(0), false).gameObject };
        garage.nextButton = Build.Button("GarageNextButton", t, garage.nextButtonPressed).gameObject;
        // The gray next button and the lock start hidden, while the real next button starts shown.
        garage.grayNextButton = Build.Image("GarageGrayNextButton", t, false).gameObject;
        garage.lockSprite = Build.Image("GarageLock", t, false).gameObject;
        garage.doubleVideoButton = Build.Button("GarageDoubleVideoButton", t, garage.doubleVideoButtonPressed).gameObject;
        // The four tags are hidden buttons, each with "Buy" and "Price" texts.
        garage.PriceTag = Tag("GarageBuyButton", t, garage.BuyBikePlayerPressed);
        garage.AvailableAtTag = Tag("GarageBuyWithoutXpButton", t, garage.OnlyPurchaseBikeWithOutXP);
        garage.PriceTagPlayer = Tag("GarageBuyRiderButton", t, garage.buyPlayerPressed);
        garage.AvailableTagPlayer = Tag("GarageRiderWithoutXpButton", t, garage.OnBuyBypassongXP);
        garage.carPrice = Build.Text("GarageCarPrice", t);
        // The two "Race" images start hidden and the two "Select" images start shown.
        garage.RaceGImage = Build.Image("RaceGImage", t, false).gameObject;
        garage.SelectGImage = Build.Image("SelectGImage", t).gameObject;
        garage.RaceBImage = Build.Image("RaceBImage", t, false).gameObject;
        garage.SelectBImage = Build.Image("SelectBImage", t).gameObject;
        // The nav buttons pass -1 for left and +1 for right.
        Build.Button("GarageLeftButton", t, () => garage.carSelectionNavButtonPressed(-1));
        Build.Button("GarageRightButton", t, () => garage.carSelectionNavButtonPressed(1));
        Build.Button("GarageBackButton", t, garage.BackButtonPressed);
        Build.Button("GarageUnlockAllBikesButton", t, garage.OnAllBikeInappButtonClick);
        Build.Button("GarageUnlockAllRidersButton", t, garage.OnAllPlayerInappButtonClick);

        // Skin tabs: 0 upgrades, 1 bike skins, 2 rider skins.
        garage.BikeToggleButtons = Build.Obj("BikeToggleButtons", t);
        string[] tabs = { "UpgradeTabButton", "BikeSkinsTabButton", "RiderSkinsTabButton" };
        for (int i = 0; i < tabs.Length; i++)
        {
            // Each tab lambda captures its own copy, so the buttons pass 0, 1 and 2.
            int tab = i;
            Build.Button(tabs[i], garage.BikeToggleButtons.transform, () => skin.PlayerBikeToggle(tab));
        }
        skin.scrollRectBikes = Scroll("BikeSkinScroll", t);
        skin.allBikeCells = Cells("BikeSkinCell", Skins, skin.scrollRectBikes.content, skin.carButtonClicked);
        skin.ScrollRectPlayer = Scroll("RiderSkinScroll", t);
        skin.allPlayerCells = Cells("RiderSkinCell", Skins, skin.ScrollRectPlayer.content, skin.PlayerButtonClicked);
        // Only the upgrade panel starts hidden.
        skin.UpgradePanelItems = new[] { Build.Obj("UpgradePanel", t, false) };
        skin.AllCarPanelItems = new[] { Build.Text("BikeSkinsTitle", t, "BIKE SKINS").gameObject };
        skin.AllPlayerPanelItems = new[] { Build.Text("RiderSkinsTitle", t, "RIDER SKINS").gameObject };
        // Build.Text has no active parameter, so the two skin titles are hidden after they are
        // made.
        skin.AllCarPanelItems[0].SetActive(false);
        skin.AllPlayerPanelItems[0].SetActive(false);
        skin.PriceTag = Tag("SkinPriceTag", t, skin.BuyBikePlayerPressed);
        // The price tag and this buy button call the same BuyBikePlayerPressed.
        skin.buySkinButton = Build.Button("SkinBuyButton", t, skin.BuyBikePlayerPressed).gameObject;
        skin.carPrice = Build.Text("SkinPrice", t);
        skin.doubleVideoButton = Build.Button("SkinDoubleVideoButton", t, skin.doubleVideoButtonPressed).gameObject;
        Build.Button("SkinVideoAdButton", t, () => skin.videoAdButtonPressed(0));
        Build.Button("SkinLeftButton", t, () => skin.carSelectionNavButtonPressed(-1));
        Build.Button("SkinRightButton", t, () => skin.carSelectionNavButtonPressed(1));
        Build.Button("SkinNextButton", t, skin.nextButtonPressed);
        Build.Button("SkinBackButton", t, skin.BackButtonPressed);
        Build.Button("SkinUnlockAllBikeSkinsButton", t, skin.OnAllBikeInappButtonClick);
        Build.Button("SkinUnlockAllRiderSkinsButton", t, skin.OnAllPlayerInappButtonClick);

        // One buy-more-coins dialog for both handlers; the skin panel picks the coin pack.
        skin.BuyMoreCoinsDialog = garage.BuyMoreCoinsDialog = garage.BuyMoreCoinsDialogPlayer = Dialog("BuyMoreCoinsDialog", t, "");
        // The dialog is inactive, so the true flag is what lets GetComponentInChildren find its
        // inactive "Message" text; without it the lookup would return null.
        skin.BuyMoreCoinsText = garage.BuyMoreCoinsText = skin.BuyMoreCoinsDialog.GetComponentInChildren<Text>(true);
        // Buying coins goes through the skin handler only.
        Build.Button("BuyCoinsButton", skin.BuyMoreCoinsDialog.transform, skin.OnPurchaseCoinPress);
        Build.Button("BuyCoinsCloseButton", skin.BuyMoreCoinsDialog.transform, () => skin.BuyMoreCoinsDialog.SetActive(false));
        return garage;
    }

    static TutorialUIManager Tutorial(Transform ui)
    {
        // The tutorial root starts inactive; the video player is a child of it.
        TutorialUIManager tutorial = Build.Add<TutorialUIManager>("TutorialPanel", ui, false);
        Transform t = tutorial.transform;
        tutorial.player = Build.Add<VideoPlayer>("TutorialVideo", t);
        // tutorialPanel is the video player's object, not the TutorialPanel root.
        tutorial.tutorialPanel = tutorial.player.gameObject;
        // Both clips are created in code with a name and a length of 10.
        tutorial.firstClip = new VideoClip { name = "TutorialClip1", length = 10 };
        tutorial.secondClip = new VideoClip { name = "TutorialClip2", length = 10 };
        tutorial.tipsPanel = Build.Obj("TipsPanel", t, false);
        tutorial.tipsText = Build.Text("TipsText", tutorial.tipsPanel.transform);
        tutorial.skipButton = Build.Button("TutorialSkipButton", t, tutorial.skipButtonPressed).gameObject;
        // Setting autoPlay false leaves the skip button's tween to be started by a script.
        tutorial.skipButton.AddComponent<DOTweenAnimation>().autoPlay = false;
        return tutorial;
    }

    static ScrollRect Scroll(string name, Transform parent)
    {
        // The scroll view gets a "Content" child and both scrollbars, and cells are added under
        // scroll.content.
        ScrollRect scroll = Build.Add<ScrollRect>(name, parent);
        scroll.content = (RectTransform)Build.Obj("Content", scroll.transform).transform;
        scroll.horizontalScrollbar = Build.Add<Scrollbar>("HorizontalScrollbar", scroll.transform);
        scroll.verticalScrollbar = Build.Add<Scrollbar>("VerticalScrollbar", scroll.transform);
        return scroll;
    }

    // A garage cell: its button, thumbnail "Image", selection and lock marks, and a price tag with its text.
    static GaragePanelBikeCell[] Cells(string name, int count, Transform parent, UnityAction<int> onClick)
    {
        // The array has count cells in order, and each cell's tap passes its index to onClick.
        GaragePanelBikeCell[] cells = new GaragePanelBikeCell[count];
        for (int i = 0; i < count; i++)
        {
            // A copy per pass, so "RiderSkinCell2" calls onClick(2) and not onClick(count).
            int index = i;
            Button button = Build.Button(name + i, parent, () => onClick(index));
            button.gameObject.AddComponent<DOTweenAnimation>();
            GaragePanelBikeCell cell = cells[i] = button.gameObject.AddComponent<GaragePanelBikeCell>();
            // The cell background is the button's own Image; the "Image" child below is stored in
            // no field.
            cell.bgImage = button.image;
            Build.Image("Image", button.transform);
            // The selected and lock marks start hidden, while the price tag starts shown.
            cell.selectedSprite = Build.Image("Selected", button.transform, false).gameObject;
            cell.lockedIconSprite = Build.Image("Locked", button.transform, false).gameObject;
            cell.PriceTag = Build.Obj("PriceTag", button.transform);
            Build.Text("Price", cell.PriceTag.transform);
        }
        return cells;
    }

    // A price or requirement tag: a hidden button with the "Buy" and "Price" texts the garage looks up.
    static GameObject Tag(string name, Transform parent, UnityAction onClick)
    {
        // The tag is hidden until a script shows it; its two texts start empty.
        Button tag = Build.Button(name, parent, onClick, false);
        Build.Text("Buy", tag.transform);
        Build.Text("Price", tag.transform);
        return tag.gameObject;
    }

    static GameObject Dialog(string name, Transform parent, string message)
    {
        // A dialog is a hidden object with one "Message" text, which may be empty, as it is for
        // the buy-more-coins dialog.
        GameObject dialog = Build.Obj(name, parent, false);
        Build.Text("Message", dialog.transform, message);
        return dialog;
    }
}
