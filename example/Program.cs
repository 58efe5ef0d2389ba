using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the four scenes, loads Home (or the scene named as the first argument;
/// --android sets the platform to Android) and runs frames, reading one command a line from
/// standard input: click NAME [N], key KEYCODE [SECONDS], wait SECONDS, send OBJECT METHOD [ARG], show.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        if (args.Contains("--android")) Application.platform = RuntimePlatform.Android;
        Host.LoadScene(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Home");
        Settle();
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { Run(words); }
            catch (Exception ex) { Host.Errors.Add(ex); Debug.LogError(ex); }
        }
    }

    static float Seconds(string[] words, int index) =>
        words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0;

    /// <summary>Two frames: a scene loaded at the end of the first has run Start by the end of the second.</summary>
    static void Settle()
    {
        Host.Step();
        Host.Step();
    }

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "click":
                // NAME may be shared by several buttons (the game list's items): N picks the Nth, from 1.
                var buttons = Host.Objects.Where(o => o.name == words[1] && o.activeInHierarchy)
                    .Select(o => o.GetComponent<Button>()).Where(b => b != null && b.enabled).ToList();
                int n = words.Length > 2 ? int.Parse(words[2]) : 1;
                if (buttons.Count < n) Console.WriteLine("no active button " + words[1]);
                else buttons[n - 1].onClick.Invoke();
                Settle();
                break;
            case "key":
                var key = Enum.Parse<KeyCode>(words[1], true);
                float hold = Seconds(words, 2);
                Host.HoldKey(key, hold);
                Host.Run(Math.Max(hold, 1f / 60f));
                break;
            case "wait":
                Host.Run(Seconds(words, 1));
                break;
            case "send":
                var target = GameObject.Find(words[1]);
                if (target == null) Console.WriteLine("no object " + words[1]);
                else target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                Settle();
                break;
            case "show":
                Console.WriteLine("scene: " + Host.SceneName);
                foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
                {
                    var text = o.GetComponent<Text>();
                    if (text != null) Console.WriteLine("text " + o.name + ": " + text.text);
                }
                Console.WriteLine("buttons: " + string.Join(", ", Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(o => o.name)));
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }
}
