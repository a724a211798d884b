using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: it does the engine's part and no more. It loads the lobby scene with a saved profile,
/// then reads lines: a button's name clicks that active button, "wait N" runs N seconds of 0.1 s
/// frames, "player" adds another player to the current room. After each line it prints each active
/// text that changed, and the scene and the active buttons when they changed.
/// </summary>
public static class Program
{
    static readonly Dictionary<Text, string> shown = new Dictionary<Text, string>();
    static string lastScene, lastButtons;

    public static void Main()
    {
        LobbyScene.SaveProfile(1, 3, 2, 150);
        SceneManager.LoadSceneAsync("Lobby");
        LobbyScene.Build();
        Engine.Step(0.1f);
        Report();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ');
            if (words[0] == "wait")
            {
                LobbyScene.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (line == "player")
            {
                PhotonNetwork.AddOtherPlayer();
            }
            else
            {
                foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.gameObject.name == line))
                {
                    button.onClick.Invoke();
                }
            }
            Report();
        }
    }

    static void Report()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            shown.TryGetValue(text, out string old);
            if ((old ?? "") != (text.text ?? ""))
            {
                Console.WriteLine(text.gameObject.name + ": " + text.text.Replace("\n", " |"));
            }
            shown[text] = text.text;
        }
        Print("scene: " + SceneManager.GetActiveScene().name, ref lastScene);
        Print("buttons: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)), ref lastButtons);
    }

    static void Print(string line, ref string last)
    {
        if (line != last)
        {
            Console.WriteLine(line);
        }
        last = line;
    }
}
