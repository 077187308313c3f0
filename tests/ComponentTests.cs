/*
 * Checks small components either in the game's own scenes, reached with Program.Start and taps, or
 * on objects made with Build in a world just reset by Engine.Reset. Most tests advance time with
 * Engine.Frame, Run or RunUntil, then read transforms, images, materials or globals such as
 * Time.timeScale and RenderSettings. Floats are compared within 0.01 by the Near helpers, while
 * Assert.Equal on a Vector3 needs exact components, which several checks use to prove something
 * stopped moving.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>The small components on the stand-ins, in the scenes that hold them or built as a scene would.</summary>
public class ComponentTests
{
    /// <summary>
    /// The vector form below bounds the length of the difference, not each component on its own.
    /// </summary>
    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.01f, expected + 0.01f);

    static void Near(Vector3 expected, Vector3 actual) => Assert.InRange((expected - actual).magnitude, 0, 0.01f);

    [Fact]
    public void MenuButtonsPulseAndFillAndGarageCellsAnimate()
    {
        Program.Start();
        // In the menu the arena button pulses between 1 and 1.2 and the play button's fill loops.
        Transform arena = Engine.Find("MainMenuArenaButton").transform;
        Image fill = Engine.Find("PlayButtonFill").GetComponent<Image>();
        Assert.InRange(arena.localScale.x, 1.01f, 1.2f);
        float fillBefore = fill.fillAmount;
        Engine.Run(0.5f);
        Assert.NotEqual(fillBefore, fill.fillAmount);
        // Waiting for the fill to fall below its earlier value shows that it started over, which
        // is what makes it a loop.
        Engine.RunUntil(() => fill.fillAmount < fillBefore, 3);
        Assert.True(fill.fillAmount < fillBefore);

        Vector3 scale = arena.localScale;
        Engine.Run(0.5f);
        Assert.NotEqual(scale, arena.localScale);

        // While the menu is hidden its pulse and fill stop; they start again when it comes back.
        Program.Tap("MainMenuPlayButton");
        scale = arena.localScale;
        fillBefore = fill.fillAmount;
        Engine.Run(0.5f);
        // Assert.Equal goes through Vector3.Equals, which compares components exactly rather than
        // through the approximate ==, so the scale must not change at all while the menu is
        // hidden.
        Assert.Equal(scale, arena.localScale);
        Assert.Equal(fillBefore, fill.fillAmount);
        Program.Tap("HudBackButton");
        Engine.Run(0.5f);
        Assert.NotEqual(scale, arena.localScale);
        Assert.NotEqual(0, fill.fillAmount);

        // Garage cells grow in over a second each time the garage opens and are rewound when it closes.
        Program.Tap("MainMenuGarageButton");
        Transform cell = Engine.Find("BikeCell1").transform;
        Engine.Run(0.5f);
        Assert.InRange(cell.localScale.x, 0.3f, 0.7f);
        Engine.Run(1);
        // Exact equality again: the grow-in has to end on exactly one, and closing must set zero
        // at once, with no frame run in between.
        Assert.Equal(Vector3.one, cell.localScale);
        Program.Tap("GarageBackButton");
        Assert.Equal(Vector3.zero, cell.localScale);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SectionScrollbarsFollowThePopupAndTheInfoPanelHidesItsPages()
    {
        Program.Start();
        Program.Tap("InfoPanelOkButton");
        Assert.False(Engine.Find("InfoPage0").activeSelf);
        Assert.False(Engine.Find("InfoPage1").activeSelf);

        Program.Tap("MainMenuPlayButton");
        // Both expected values are these coordinates times 1/100; the frame below has to run
        // before they are read.
        Engine.Find("SectionPopup").transform.localPosition = new Vector3(50, 25, 0);
        Engine.Frame();
        ScrollRect scroll = Engine.Find("SectionScroll").GetComponent<ScrollRect>();
        Near(0.5f, scroll.horizontalScrollbar.value);
        Near(0.25f, scroll.verticalScrollbar.value);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PrivacyLinkOpensItsAddressAlsoAfterTheSettingsReopenAndStylesGoByIndex()
    {
        Program.Start();
        Program.Tap("MainMenuSettingsButton");
        TextPic link = Engine.Find("PrivacyLink").GetComponent<TextPic>();
        link.ClickLink("privacy");
        link.ClickLink("terms");
        Program.Tap("SettingsCloseButton");
        Program.Tap("MainMenuSettingsButton");
        link.ClickLink("privacy");
        // Only the two privacy clicks are listed, so the terms link opens no address, and the
        // click after reopening opens it once; a handler added again on each opening would have
        // made a third entry.
        Assert.Equal(new[] { "https://example.com/privacy", "https://example.com/privacy" }, Application.openedUrls);

        GameUIStyleManager styles = Singleton<GameUIStyleManager>.Instance;
        Assert.Equal(64, styles.GetStyle(TextStyles.Title).fontSize);
        Assert.Equal(32, styles.GetStyle(TextStyles.Button).fontSize);
        // Index 4 has no style behind it and gives null rather than throwing.
        Assert.Null(styles.GetStyle((TextStyles)4));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RaceArenaSetsTheLightAndScrollsItsFloorAndTheArrowAndNamesTurn()
    {
        Program.Start();
        Singleton<GlobalGameManager>.Instance.tutorialCompleted();
        Program.Tap("MainMenuPlayButton");
        Engine.Run(1);
        Program.Tap("StartMissionButton");
        // Waits for each screen of the race start in turn (the gift popup, the objective message,
        // then an AI vehicle), each within the limit passed to RunUntil.
        Assert.True(Engine.RunUntil(() => Engine.Find("GiftCloseButton").activeSelf, 5));
        Program.Tap("GiftCloseButton");
        GameObject objective = LanletraMessagingSystem.instance.transform.Find("EdgeMessageCenter").gameObject;
        Assert.True(Engine.RunUntil(() => objective.activeSelf, 2));
        objective.transform.Find("OK").GetComponent<Button>().onClick.Invoke();
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<TelterelAiVehicle>(), 3));
        Engine.Frame();

        string arena = TelterelGameManager.instance.levelModelController.getLevelArenaId();
        Assert.Equal(AmbientMode.Trilight, RenderSettings.ambientMode);
        Assert.Contains("sky_" + arena, RenderSettings.skybox.name);
        Assert.NotEqual(0, Engine.Find("Floor").GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x);

        LookAtScript arrow = PlayerSpawnManager.instance.player.arrow;
        Near((arrow.target.position - arrow.transform.position).normalized, arrow.transform.forward);
        Canvas names = UnityEngine.Object.FindObjectOfType<TelterelAiVehicle>().canvas;
        // A random spawn can put the rider at the camera, where there is no direction to face: its name is moved aside first.
        names.transform.position = names.worldCamera.transform.position + new Vector3(10, 0, 10);
        Engine.Frame();
        // After one frame the name canvas faces along the direction from the camera to itself,
        // that is, away from the camera.
        Near((names.transform.position - names.worldCamera.transform.position).normalized, names.transform.forward);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TexturesScrollAndTheMotionBlurFiltersTheCameraImage()
    {
        Engine.Reset(Path.Combine(Path.GetTempPath(), "bike-arena-" + Guid.NewGuid().ToString("N")));
        // Animationtexture keeps counting while its renderer is off and jumps ahead when it is on again.
        Renderer water = Build.Add<Renderer>("Water");
        water.gameObject.AddComponent<Animationtexture>();
        Engine.Run(1);
        // -0.5 after one second: the offset falls half a unit per second.
        Near(-0.5f, water.materials[0].GetTextureOffset("_MainTex").x);
        water.enabled = false;
        float shown = water.materials[0].GetTextureOffset("_MainTex").x;
        Engine.Run(1);
        Assert.Equal(shown, water.materials[0].GetTextureOffset("_MainTex").x);
        water.enabled = true;
        Engine.Frame();
        // Time.time is now just over 2 s, so the expected offset is about -1.0, not the -0.5 held
        // while the renderer was off.
        Near(-0.5f * Time.time, water.materials[0].GetTextureOffset("_MainTex").x);

        // TextureUVOffset turns its horizontal scroll round every 4 to 9 s.
        Renderer floor = Build.Add<Renderer>("Floor");
        floor.gameObject.AddComponent<TextureUVOffset>().scrollOfset = new Vector2(0.1f, 0.1f);
        Engine.Run(2);
        Near(0.2f, floor.material.GetTextureOffset("_MainTex").x);
        Engine.Run(8);
        // Without any turn, x would be 0.1 × 10 = 1.0, so the upper bound of 0.85 requires the
        // scroll to have turned round; y, which does not turn, reaches 0.1 × 10 = 1.
        Assert.InRange(floor.material.GetTextureOffset("_MainTex").x, 0, 0.85f);
        Near(1f, floor.material.GetTextureOffset("_MainTex").y);

        Camera camera = Build.Add<Camera>("Camera");
        CoolMotionBlur blur = camera.gameObject.AddComponent<CoolMotionBlur>();
        // screenMat is non-public, so reflection gives the blur its material before the first
        // frame runs.
        typeof(CoolMotionBlur).GetField("screenMat", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(blur, new Material { name = "Blur" });
        Engine.Frame();
        Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), blur.ScreenMat.GetVector("_Center"));
        // The same material was the last one handed to Graphics for a blit, so the camera image
        // went through it.
        Assert.Same(blur.ScreenMat, Graphics.lastBlitMaterial);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TransformsTurnAndPulseAndSlowMotionLastsWhileActive()
    {
        Engine.Reset(Path.Combine(Path.GetTempPath(), "bike-arena-" + Guid.NewGuid().ToString("N")));
        LookAtTwoDUI pointer = Build.Add<LookAtTwoDUI>("Pointer");
        pointer.player = Build.Obj("Player").transform;
        pointer.player.position = new Vector3(5, 0, 0);
        pointer.toLookAt = Build.Obj("Flag").transform;
        pointer.toLookAt.position = new Vector3(0, 0, 2);
        RandomRotationAfter spinner = Build.Add<RandomRotationAfter>("Spinner");
        spinner.time = 2;
        spinner.transform.rotation = Quaternion.Euler(0, 0, 180);
        Pulsator pulsator = Build.Add<Pulsator>("Pulsator");
        GameObject lifetime = Build.Add<DestroyAfterLifeTime>("Effect").gameObject;
        Engine.Run(1);
        // The flag lies left of the player and ahead: atan(5 / 2) from forward.
        Near(68.2f, pointer.transform.eulerAngles.z);
        Near(1.2f, pulsator.transform.localScale.x);
        Engine.Run(0.9f);
        // At 1.9 s, before `time` (2 s) has passed, the spinner still holds its 180.
        Near(180, spinner.transform.eulerAngles.z);

        // Every `time` seconds a whole angle below 90 degrees.
        for (int i = 0; i < 2; i++)
        {
            spinner.transform.rotation = Quaternion.Euler(0, 0, 180);
            // The first pass runs to 2.1 s, just past the first change; the second resets to 180
            // and runs a full period of 2 s.
            Engine.Run(i == 0 ? 0.2f : 2);
            float z = spinner.transform.eulerAngles.z;
            // 89.01 leaves room for float error above the largest whole value, 89; Near to its own
            // rounding checks that the angle is whole.
            Assert.InRange(z, 0, 89.01f);
            Near(MathF.Round(z), z);
        }

        pulsator.pulseScale(3, 0.5f);
        Engine.Run(0.25f);
        Vector3 pulsing = pulsator.transform.localScale;
        // Between 1.3 and 2.9: the scale has moved away from rest but has not reached 3.
        Assert.InRange(pulsing.x, 1.3f, 2.9f);
        pulsator.stopPulsing();
        Engine.Run(0.5f);
        Assert.Equal(pulsing, pulsator.transform.localScale);

        GameObject slowMotion = Build.Add<EnableDisableTimeManager>("SlowMotion").gameObject;
        // Adding the component lowers the time scale at once, before any frame, and deactivating
        // its object restores 1.
        Assert.Equal(0.1f, Time.timeScale);
        slowMotion.SetActive(false);
        Assert.Equal(1f, Time.timeScale);
        // About 4.85 s have run since the effect was added (1 + 0.9 + 0.2 + 2 + 0.25 + 0.5), and
        // its object must still exist.
        Assert.True(lifetime);
        Assert.Empty(Engine.Errors);
    }
}
