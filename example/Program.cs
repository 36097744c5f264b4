// The start: a console host standing in for Unity's player. Usage: dotnet run --project example -- [SCENE]
// Commands on stdin, one a line: frames N | swipe X1 Y1 X2 Y2 | click PATH METHOD | press PATH true|false |
// key NAME | pause | scene NAME | show [PATH]
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try
            {
                switch (w[0])
                {
                    case "frames": Host.Frames(int.Parse(w[1])); break;
                    case "swipe": Host.Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4]))); break;
                    case "click": Host.Click(Path(w, 1, w.Length - 1), w[w.Length - 1]); break;
                    case "press": Host.Press(Path(w, 1, w.Length - 1), bool.Parse(w[w.Length - 1])); break;
                    case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
                    case "pause": Host.Pause(); break;
                    case "scene": SceneManager.LoadNow(w[1]); break;
                    case "show": Host.Show(w.Length > 1 ? Path(w, 1, w.Length) : null, Console.Out); break;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        PlayerPrefs.Save();
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Paths may hold spaces ("GameManager/UI Root/levelText").
    static string Path(string[] w, int from, int to) { return string.Join(" ", w, from, to - from); }
}
