// The start: loads the game scene and plays it from typed commands, one a line (see README).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Builds the whole scene before any frame runs; the returned manager is not needed here.
GameScene.Load();
string line;
// Stops at the end of input, or once Application.Quit has set the quit flag, for example after the
// exit button.
while (!UnityPlayer.quit && (line = Console.ReadLine()) != null)
{
    // Drops a trailing # comment, then splits on spaces: "tap 10 -5 # fire" gives tap, 10, -5.
    string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    try
    {
        switch (words[0])
        {
            case "wait":
                // Frames last 1/60 s, so wait 0.5 runs round(0.5 * 60) = 30 frames.
                UnityPlayer.Run(Number(words[1]));
                break;
            case "tap":
                UnityPlayer.Tap(new Vector3(Number(words[1]), Number(words[2])));
                break;
            case "click":
                GameObject go = GameObject.Find(words[1]);
                Button button = go == null ? null : go.GetComponent<Button>();
                // Find sees only active objects, so a button under a hidden panel is reported as
                // missing.
                if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
                else Console.WriteLine("no active button " + words[1]);
                break;
            case "look":
                foreach (string seen in UnityPlayer.Look()) Console.WriteLine(seen);
                break;
            case "quit":
                return;
            default:
                throw new FormatException();
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("commands: wait SECONDS | tap X Y | click NAME | look | quit");
    }
}

// Uses the invariant culture, so 0.5 parses the same under any locale.
static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
