using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;

// The start: does Unity's part. Starts the web services stand-in on the port of WebServices.baseURL,
// builds scene 0 and runs frames until Application.Quit or the end of the input, a command a line:
// click NAME | type NAME TEXT | select NAME ITEM | key KEY | wait SECONDS
public static class Program
{
    public static int Main()
    {
        WebServicesServer.Start(new Uri(WebServices.baseURL).Port);
        Console.WriteLine("Platform: " + Application.platform + ", web services: " + WebServices.baseURL);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        Scenes.Register();
        Host.LoadScene(0);
        Stopwatch clock = Stopwatch.StartNew();
        double waitUntil = 0;
        while (!Host.quit)
        {
            Host.Frame();
            Thread.Sleep(15);
            if (clock.Elapsed.TotalSeconds < waitUntil) continue;
            string command;
            if (lines.TryTake(out command)) { Show(); waitUntil = clock.Elapsed.TotalSeconds + Run(command); }
            else if (lines.IsCompleted) break;
        }
        Show();
        return 0;
    }

    // The renderer's part, in plain text: the windows on screen and their visible texts, when they change.
    static string lastScreen = string.Empty;
    static void Show()
    {
        string screen = string.Empty;
        foreach (string name in Scenes.windows)
        {
            GameObject window = GameObject.Find(name);
            if (window == null || !window.GetComponentsInChildren<Transform>().Skip(1).Any()) continue;
            screen += " " + name + "[" + string.Join(" | ", window.GetComponentsInChildren<UILabel>().Select(l => l.text).Where(t => !string.IsNullOrEmpty(t))) + "]";
        }
        if (screen != lastScreen) Console.WriteLine("screen:" + screen);
        lastScreen = screen;
    }

    // Does what a touch or a key would do; returns the seconds to wait before the next command.
    static double Run(string command)
    {
        string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        Console.WriteLine("> " + command.Trim());
        GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
        switch (words[0])
        {
            case "wait":
                return double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
            case "key":
                KeyCode key;
                if (Enum.TryParse(words[1], true, out key)) Input.PressKey(key);
                else Console.WriteLine("unknown key " + words[1]);
                return 0;
            case "click":
                if (!Host.Click(target)) Console.WriteLine("nothing to click: " + words[1]);
                return 0;
            case "type":
                UIInput input = target == null ? null : target.GetComponent<UIInput>();
                if (input == null) { Console.WriteLine("no input field: " + words[1]); return 0; }
                input.isSelected = true;
                Host.Frame();
                input.value = words.Length > 2 ? words[2] : string.Empty;
                return 0;
            case "select":
                UIPopupList list = target == null ? null : target.GetComponent<UIPopupList>();
                if (list == null || words.Length < 3 || !list.items.Contains(words[2])) { Console.WriteLine("nothing to select: " + command); return 0; }
                list.value = words[2];
                return 0;
        }
        Console.WriteLine("unknown command: " + command);
        return 0;
    }
}
