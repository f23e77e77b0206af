// Stand-in for the Unity player: builds the named scene in code (Scenes.cs), runs its frames
// and reads typed commands from standard input until "quit" or the end of input.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    static readonly string[] Levels = { "Lobby", "Game" };

    public static void Main(string[] args)
    {
        Load(args.Length > 0 ? args[0] : "Lobby", args.Skip(1).ToArray());
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string typed;
            while ((typed = Console.In.ReadLine()) != null) lines.Add(typed);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        // Between typed lines the world stands still, but for a network game, which goes on in time.
        while (true)
        {
            if (lines.TryTake(out string line, Network.isServer || Network.isClient ? (int)(Loop.Step * 1000) : -1))
            {
                if (line.Trim() == "quit") break;
                Do(line);
            }
            else if (lines.IsCompleted) break;
            else Loop.Frame();
        }
        Network.Disconnect();
    }

    /// <summary>Clears everything and builds the scene, then runs its first frame.</summary>
    public static void Load(string scene, params string[] args)
    {
        Loop.Clear(true);
        Application.SceneLoader = Build;
        Scenes.Arguments = args;
        int level = Array.IndexOf(Levels, scene);
        if (level >= 0) Application.LoadLevel(level);
        else Build(scene);
    }

    static void Build(int level) { Build(Levels[level]); }

    static void Build(string scene)
    {
        Application.loadedLevelName = scene;
        Resources.Clear();
        Loop.Building = true;
        typeof(Scenes).GetMethod(scene).Invoke(null, null);
        Loop.Frame();
    }

    /// <summary>Carries out one typed command, then runs a frame; a mistaken one is printed, as
    /// Unity logs a failed call.</summary>
    public static void Do(string line)
    {
        try { Command(line); }
        catch (Exception e) { Debug.LogError(line + ": " + (e is IndexOutOfRangeException ? "a word is missing" : e.Message)); }
    }

    static void Command(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "load":
                int level = Array.IndexOf(Levels, words[1]);
                if (level < 0) { Debug.Log("No scene " + words[1]); return; }
                Scenes.Arguments = words.Skip(2).ToArray();
                Application.LoadLevel(level);
                return;
            case "wait":
                Loop.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                return;
            case "mouse":
                Input.Mouse(words[1] == "down", Number(words[2]), Number(words[3]));
                break;
            case "drag":
                Drag(Find(words[1]), new Vector2(Number(words[2]), Number(words[3])), false);
                break;
            case "enddrag":
                Drag(Find(words[1]), Vector2.zero, true);
                break;
            case "show":
                Show(Find(words[1]));
                return;
            default:
                GameObject target = Find(words[0]);
                if (target == null) break;
                if (words.Length < 2) { Debug.Log("Say what " + words[0] + " should do"); return; }
                target.SendMessage(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null);
                break;
        }
        Loop.Frame();
    }

    static float Number(string word) { return float.Parse(word, System.Globalization.CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name) ?? GameObject.Live.FirstOrDefault(g => g.name == name);
        if (go == null) Debug.Log("No object " + name);
        return go;
    }

    static Vector2 dragPosition;
    static GameObject dragged;

    static void Drag(GameObject go, Vector2 delta, bool end)
    {
        if (go == null) return;
        if (dragged != go) { dragged = go; dragPosition = go.transform.position; }
        dragPosition += delta;
        // The named object gets OnDrag directly, with no raycast, no begin-drag call and no drag
        // threshold as Unity's EventSystem would use, and the pointer starts at the object's own
        // position.
        var data = new PointerEventData { position = dragPosition, delta = delta, pointerDrag = go };
        if (end)
        {
            foreach (var h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            dragged = null;
        }
        else foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(data);
    }

    static void Show(GameObject go)
    {
        if (go == null) return;
        Text text = go.GetComponentInChildren<Text>();
        Debug.Log(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position
            + ", scale " + go.transform.localScale + (text != null ? ", text \"" + text.text + "\"" : ""));
    }
}
