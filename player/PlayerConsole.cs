// The start's console: a thread reads standard input into a queue, and the frame loop runs one line between two
// frames (so a press and a release on two lines reach the game in different frames). The commands are listed in
// the README ("Commands"); a line that fails prints one line and the game goes on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class PlayerConsole
{
    static readonly ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
    static volatile bool inputEnded;
    static double waitUntil;

    public static void Start()
    {
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Enqueue(line);
            inputEnded = true;
        });
        reader.IsBackground = true;
        reader.Start();
    }

    // Between frames, at `now` seconds of the loop: runs the next line unless a `wait` is running.
    // False once input has ended and every line has run.
    public static bool Step(double now)
    {
        if (now < waitUntil) return true;
        bool ended = inputEnded;
        if (!lines.TryDequeue(out string line)) return !ended;
        try { Run(line.Trim(), now); }
        catch (Exception e) { Say("error in '" + line.Trim() + "': " + e.GetType().Name + ": " + e.Message); }
        return true;
    }

    static void Run(string line, double now)
    {
        if (line.Length == 0) return;
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "press": Mouse(line, rest, true); return;
            case "move": Mouse(line, rest, Input.GetMouseButton(0)); return;
            case "release": Mouse(line, rest, false); return;
            case "type": Type(rest); return;
            case "show": Show(rest); return;
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Say("usage: wait SECONDS");
                else waitUntil = now + s;
                return;
        }
        // PATH MESSAGE [VALUE]: what a tap on a scene button does, its message sent with no argument or with the one
        // value the button gives (a whole number as an int, anything else as a string). The path may hold spaces: a
        // line is PATH MESSAGE when its path finds an object, else PATH MESSAGE VALUE.
        int last = line.LastIndexOf(' ');
        if (last < 0) { Say("unknown command: " + line); return; }
        string path = line.Substring(0, last).Trim(), message = line.Substring(last + 1);
        GameObject target = Find(path);
        object value = null;
        int before = path.LastIndexOf(' ');
        if (target == null && before > 0 && (target = Find(path.Substring(0, before).Trim())) != null)
        {
            value = int.TryParse(message, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : message;
            message = path.Substring(before + 1);
        }
        if (target == null) Say("unknown command, or nothing at " + path + ": " + line);
        else target.SendMessage(message, value);
    }

    // The mouse (one touch) at the world point (x, y) as the main camera shows it.
    static void Mouse(string line, string rest, bool pressed)
    {
        string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (xy.Length != 2
            || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
        {
            Say("usage: " + line.Split(' ')[0] + " X Y");
            return;
        }
        Camera cam = Camera.main;
        if (cam == null) { Say("no main camera"); return; }
        Input.SetMouse(cam.WorldToScreenPoint(new Vector3(x, y, 0f)), pressed);
    }

    // `type PATH TEXT` into the InputField at PATH; otherwise `type TEXT` on the open keyboard, which closes done.
    static void Type(string rest)
    {
        int space = rest.IndexOf(' ');
        string first = space < 0 ? rest : rest.Substring(0, space);
        InputField field = first.Length > 0 ? Find(first)?.GetComponent<InputField>() : null;
        if (field != null)
        {
            field.text = space < 0 ? "" : rest.Substring(space + 1);
            return;
        }
        TouchScreenKeyboard keyboard = TouchScreenKeyboard.lastOpened;
        if (keyboard == null || keyboard.done) { Say("no on-screen keyboard is open"); return; }
        keyboard.text = rest;
        keyboard.done = true;
    }

    static void Show(string path)
    {
        if (path.Length == 0) { Say("usage: show PATH"); return; }
        GameObject go = Find(path);
        if (go == null) Say("nothing at " + path);
        else ShowTree(go.transform, 0);
    }

    // The text is a tk2dTextMesh's: no script of the game uses Unity's TextMesh.
    static void ShowTree(Transform t, int depth)
    {
        tk2dTextMesh text = t.gameObject.GetComponent<tk2dTextMesh>();
        Say(new string(' ', depth * 2) + t.gameObject.name + (t.gameObject.activeSelf ? " active" : " inactive")
            + (text == null ? "" : " \"" + (text.text ?? "").Replace("\n", "\\n") + "\""));
        foreach (Transform child in t) ShowTree(child, depth + 1);
    }

    // GameObject.Find's rule; "PATH#N" takes the N-th object that answers to PATH (from 1, in the order objects
    // were made, which is the order Find tries them in).
    static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#');
        if (hash < 0) return GameObject.Find(path);
        if (!int.TryParse(path.Substring(hash + 1), out int n) || n < 1) return null;
        List<GameObject> all = FindAll(path.Substring(0, hash));
        return n <= all.Count ? all[n - 1] : null;
    }

    static List<GameObject> FindAll(string path)
    {
        bool fromRoot = path.StartsWith("/");
        string[] parts = path.TrimStart('/').Split('/');
        var found = new List<GameObject>();
        var pending = new Stack<Transform>();
        // A match's head is active, so it lies under an active root; below that, any object may match.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null) pending.Push(t);
        while (pending.Count > 0)
        {
            Transform t = pending.Pop();
            foreach (Transform child in t) pending.Push(child);
            if (t.gameObject.name != parts[parts.Length - 1]) continue;
            Transform head = t;
            bool match = true;
            for (int i = parts.Length - 2; i >= 0 && match; i--)
            {
                head = head.parent;
                match = head != null && head.gameObject.name == parts[i];
            }
            if (match && (!fromRoot || head.parent == null) && head.gameObject.activeInHierarchy) found.Add(t.gameObject);
        }
        found.Sort((a, b) => a.GetInstanceID().CompareTo(b.GetInstanceID()));
        return found;
    }

    static void Say(string text) { Console.WriteLine(text); }
}
