using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scenes, loads "Splash" and plays a first-time player's run to a won race and back to the
/// main menu, printing what the screen shows; then the save read back from disk. Exit code 1 if a script threw.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string folder = Start(args.Length > 0 ? args[0] : null);
        Show("Main menu");

        Tap("MainMenuPlayButton");
        Engine.Run(1);
        Show("Level selection");
        Tap("StartMissionButton");
        Engine.Run(5);
        Show("Tutorial video");
        Tap("TutorialSkipButton");
        Engine.Run(0.5f);
        RaceRun.Play();
        Engine.Run(1);
        Show("Back in " + SceneManager.GetActiveScene().name);

        Hashtable saved = new Hashtable();
        PListManager.ParsePListFile(File.ReadAllText(Path.Combine(folder, "GameStateData.plist")), ref saved, false);
        IEnumerable<string> levels = ((Hashtable)saved["unlockedLevels"]).Cast<DictionaryEntry>().OrderBy(e => e.Key)
            .Select(e => e.Key + ((string)e.Value == "true" ? " (won)" : ""));
        Console.WriteLine("Saved on disk: coins " + saved["gold"] + ", XP " + saved["xp"] + ", unlocked levels " + string.Join(", ", levels));
        Console.WriteLine(Engine.Errors.Count == 0 ? "No script errors." : Engine.Errors.Count + " script error(s).");
        return Engine.Errors.Count == 0 ? 0 : 1;
    }

    /// <summary>
    /// A start on an empty world with its own save folder (a fresh one when none is given): the scenes are built,
    /// "Splash" loads the data, and a tap on "TAP TO START" opens the main menu. Returns the save folder.
    /// </summary>
    public static string Start(string folder = null)
    {
        folder = folder ?? Path.Combine(Path.GetTempPath(), "bike-arena-" + Guid.NewGuid().ToString("N"));
        Engine.Reset(folder);
        Console.WriteLine("Save folder: " + folder);
        MenuScenes.Register();
        RaceScene.Register();

        SceneManager.LoadScene("Splash");
        Text loading = UnityEngine.Object.FindObjectOfType<Splash>().timepassStrings;
        Engine.Frame();
        Show("Splash");
        Engine.RunUntil(() => loading.text == "TAP TO START", 30);
        Show("Splash, data loaded");
        Tap("TapToStartButton");
        Engine.RunUntil(() => MainMenuUIHandler.instance && MainMenuUIHandler.instance.mainMenuPanel.gameObject.activeSelf, 5);
        Engine.Run(1);
        return folder;
    }

    /// <summary>
    /// A player's tap: the active button of that name is pressed (if interactable), then a frame runs. A handler that
    /// throws is logged in Engine.Errors and the game goes on, as in Unity.
    /// </summary>
    public static void Tap(string buttonName)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == buttonName);
        if (button == null)
        {
            throw new InvalidOperationException("No active button " + buttonName);
        }
        Console.WriteLine("> tap " + buttonName);
        try
        {
            if (button.interactable)
            {
                button.onClick.Invoke();
            }
        }
        catch (Exception e)
        {
            Engine.Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }
        Engine.Frame();
    }

    /// <summary>Prints the step and the texts on screen (the active Text components), each once.</summary>
    public static void Show(string step)
    {
        Console.WriteLine("== " + step);
        HashSet<string> seen = new HashSet<string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            string line = text.name + ": " + text.text?.Replace("\n", " ");
            if (!string.IsNullOrEmpty(text.text) && seen.Add(line))
            {
                Console.WriteLine("   " + line);
            }
        }
    }
}
