using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the Unity player's part — sets the device values, builds scene "home", steps frames (0.1 s each)
/// and builds later scenes when the game asks. Commands on standard input: click PATH, wait SECONDS, show, quit.
/// </summary>
public static class Player
{
    public static void Main(string[] args)
    {
        Application.platform = RuntimePlatform.Android;
        Application.systemLanguage = SystemLanguage.English;
        string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle-game");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--lang") Application.systemLanguage = Enum.Parse<SystemLanguage>(args[++i]);
            else if (args[i] == "--offline") Application.internetReachability = NetworkReachability.NotReachable;
            else if (args[i] == "--data") data = args[++i];
        }
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Host.OnLog = Console.WriteLine;
        Host.SceneBuilder = Scenes.Build;
        Console.WriteLine("data folder: " + data);
        Scenes.Build("home");
        Host.Step(0.1f);

        BlockingCollection<string> input = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) input.Add(l); input.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!input.IsCompleted)
        {
            // Idle: the game runs in real time; a command runs at once, followed by one frame.
            if (!input.TryTake(out string line, 100)) { Host.Step(0.1f); continue; }
            string[] cmd = line.Trim().Split(' ', 2);
            switch (cmd[0])
            {
                case "click":
                    GameObject go = Host.Find(cmd.Length > 1 ? cmd[1] : string.Empty);
                    if (!Host.Click(go)) Console.WriteLine("nothing to click at " + (cmd.Length > 1 ? cmd[1] : string.Empty));
                    break;
                case "wait": Host.Wait(float.Parse(cmd[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                case "show": foreach (GameObject root in Host.Roots) Show(root.transform, string.Empty); break;
                case "quit": return;
                case "": break;
                default: Console.WriteLine("commands: click PATH, wait SECONDS, show, quit"); break;
            }
            Host.Step(0.1f);
        }
    }

    /// <summary>Active objects with their texts; [click] marks what a tap answers.</summary>
    static void Show(Transform t, string path)
    {
        if (!t.gameObject.activeSelf) return;
        path += t.name;
        Text text = t.GetComponent<Text>();
        Button button = t.GetComponent<Button>();
        bool tap = button != null ? button.interactable : t.GetComponent<IPointerClickHandler>() != null;
        Console.WriteLine(path + (text != null ? " \"" + text.text + "\"" : string.Empty) + (tap ? " [click]" : button != null ? " [disabled]" : string.Empty));
        foreach (Transform c in t) Show(c, path + "/");
    }
}
