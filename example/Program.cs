// The host: loads "home" (or the scene named by the first argument), then reads one command a line:
// "<path>: <Method> [argument]" taps (the message goes to that object with the mouse button held),
// "wait <seconds>" runs the loop, "screen" prints every active Text. After each line the loop runs one
// simulated second and what changed on screen (the Texts, and the panels) is printed. A same-named sibling after the
// first is named with its number among them ("MapButton(Clone)#2"). At the end of input PlayerPrefs are saved, as at quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "home");
        Host.Run(1);
        Dictionary<string, string> Shown = new Dictionary<string, string>();
        Print(Shown, Screen());
        string Line;
        while ((Line = Console.ReadLine()) != null)
        {
            Line = Line.Trim();
            if (Line.Length == 0)
                continue;
            Console.WriteLine("> " + Line);
            if (Line == "screen")
            {
                foreach (KeyValuePair<string, string> Text in Screen())
                    Console.WriteLine(Text.Key + " = \"" + Text.Value + "\"");
                continue;
            }
            if (Line.StartsWith("wait "))
                Host.Run(float.Parse(Line.Substring(5), CultureInfo.InvariantCulture));
            else
                Tap(Line);
            Host.Run(1);
            Print(Shown, Screen());
        }
        PlayerPrefs.Save();
    }

    // Sends the tap "<path>: <Method> [argument]".
    public static void Tap(string Line)
    {
        int Colon = Line.LastIndexOf(": ");
        Transform Target = Colon < 0 ? null : UnityEngine.Object.FindObjectsOfType<Transform>().FirstOrDefault(T => Path(T) == Line.Substring(0, Colon));
        if (Target == null)
        {
            Console.WriteLine("nothing shown at " + Line);
            return;
        }
        string[] Call = Line.Substring(Colon + 2).Split(new[] { ' ' }, 2);
        object Argument = null;
        if (Call.Length > 1)
        {
            if (bool.TryParse(Call[1], out bool Flag))
                Argument = Flag;
            else if (int.TryParse(Call[1], out int Whole))
                Argument = Whole;
            else if (float.TryParse(Call[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float Number))
                Argument = Number;
            else
                Argument = Call[1];
        }
        Host.SetMouseButton(0, true);
        Target.SendMessage(Call[0], Argument);
        Host.SetMouseButton(0, false);
    }

    public static string Path(Transform T)
    {
        if (T.parent == null)
            return T.name;
        int Before = T.parent.Cast<Transform>().TakeWhile(C => C != T).Count(C => C.name == T.name);
        return Path(T.parent) + "/" + T.name + (Before > 0 ? "#" + (Before + 1) : "");
    }

    public static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> Texts = new Dictionary<string, string>();
        foreach (Text Text in UnityEngine.Object.FindObjectsOfType<Text>())
            Texts[Path(Text.transform)] = Text.text;
        foreach (Transform Panel in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (Panel.name.StartsWith("Panel") && Path(Panel).Count(C => C == '/') <= 2)
                Texts[Path(Panel)] = "";
        return Texts;
    }

    static void Print(Dictionary<string, string> Shown, Dictionary<string, string> Now)
    {
        foreach (KeyValuePair<string, string> Text in Now)
            if (!Shown.TryGetValue(Text.Key, out string Before))
                Console.WriteLine("+ " + Text.Key + (Text.Value.Length > 0 ? " = \"" + Text.Value + "\"" : ""));
            else if (Before != Text.Value)
                Console.WriteLine(Text.Key + " = \"" + Text.Value + "\"");
        foreach (string Gone in Shown.Keys.Except(Now.Keys))
            Console.WriteLine("- " + Gone);
        Shown.Clear();
        foreach (KeyValuePair<string, string> Text in Now)
            Shown[Text.Key] = Text.Value;
        Console.WriteLine(string.Format("coins {0}, lives {1}, scene {2}", PlayerPrefs.GetInt("Coins"), ConstVariables.Lifes, SceneManager.GetActiveScene().name));
    }
}
