// The start: a console program that plays the engine player's part. It sets the save folder, builds the
// boot scene and reads commands, one a line, from standard input until it ends or the game quits.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Player.Boot(args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save"));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Player.Run(line);
        return 0;
    }
}

/// <summary>The engine player's part: boot, the input commands, and what `show` and `save` print.</summary>
public static class Player
{
    public static string SaveFolder;

    public static void Boot(string saveFolder)
    {
        Directory.CreateDirectory(saveFolder);
        SaveFolder = saveFolder;
        System.Reflection.Assembly.Load("Game");
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        Resources.folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        Engine.SceneBuilder = Scenes.Build;
        Scenes.Build("prefabs");
        Scenes.Build("boot");
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            switch (w[0])
            {
                case "frames": Frames(int.Parse(w[1])); break;
                case "tap": Tap(w[1]); break;
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down"); break;
                case "tilt": Input.acceleration = new Vector3(float.Parse(w[1]), 0, 0); break;
                case "drag": Drag(float.Parse(w[1]), float.Parse(w[2])); break;
                case "show": Console.WriteLine(Show(w[1])); break;
                case "focus": Focus(w[1] == "true"); break;
                case "save": Console.WriteLine(File.ReadAllText(Path.Combine(SaveFolder, "userinfo.xml"))); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) { Console.WriteLine("error: " + e.Message); }
    }

    /// <summary>The app loses (false) or regains (true) the screen, as a phone's home key does.</summary>
    public static void Focus(bool focus)
    {
        if (!focus) Engine.Broadcast("OnApplicationFocus", false);
        Engine.Broadcast("OnApplicationPause", !focus);
        if (focus) Engine.Broadcast("OnApplicationFocus", true);
    }

    /// <summary>A click on the tk2dUIItem of the active object NAME, when its button takes clicks and nothing covers it.</summary>
    public static void Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        tk2dUIItem item = go ? go.GetComponent<tk2dUIItem>() : null;
        if (!item) { Console.WriteLine("tap " + name + ": no active button"); return; }
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (!item.enabled || (box && !box.enabled)) { Console.WriteLine("tap " + name + ": button is disabled"); return; }
        // The touch goes to the nearest collider under the finger (the cameras look along +z).
        Vector3 at = go.transform.position;
        GameObject cover = Engine.SceneObjects().FirstOrDefault(g => g != go && g.activeInHierarchy && g.collider && g.collider.enabled
            && g.transform.position.z < at.z && Inside(at, g.collider.bounds));
        if (cover) { Console.WriteLine("tap " + name + ": covered by " + cover.name); return; }
        item.SimulateClick();
    }

    static bool Inside(Vector3 p, Bounds b) { return b.min.x < p.x && p.x < b.max.x && b.min.y < p.y && p.y < b.max.y; }

    /// <summary>A swipe from x1 to x2 over six frames: OnGUI mouse events and touch moves.</summary>
    public static void Drag(float x1, float x2)
    {
        const int steps = 4;
        float y = Screen.height / 2f, step = (x2 - x1) / steps;
        Event.Queue(EventType.mouseDown, new Vector2(x1, y));
        Input.QueueTouch(new Touch { phase = TouchPhase.Began, position = new Vector2(x1, y) });
        Frames(1);
        for (int i = 1; i <= steps; i++)
        {
            Event.Queue(EventType.mouseDrag, new Vector2(x1 + step * i, y));
            Input.QueueTouch(new Touch { phase = TouchPhase.Moved, position = new Vector2(x1 + step * i, y), deltaPosition = new Vector2(step, 0) });
            Frames(1);
        }
        Event.Queue(EventType.mouseUp, new Vector2(x2, y));
        Input.QueueTouch(new Touch { phase = TouchPhase.Ended, position = new Vector2(x2, y) });
        Frames(1);
    }

    /// <summary>An object of the scene by name or path, active ones first.</summary>
    public static GameObject Get(string name)
    {
        string[] path = name.Split(new[] { '/' }, 2);
        return GameObject.Find(name) ?? Engine.SceneObjects().Where(g => g.name == path[0])
            .Select(g => path.Length == 1 ? g.transform : g.transform.Find(path[1])).Where(t => t != null).Select(t => t.gameObject).FirstOrDefault();
    }

    public static string Show(string name)
    {
        GameObject go = Get(name);
        if (!go) return name + ": none";
        Transform t = go.transform;
        string s = string.Format("{0} active={1} pos={2} scale={3} rotz={4:F0}", name, go.activeInHierarchy, t.localPosition, t.localScale, t.localEulerAngles.z);
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        if (sprite) s += " sprite=" + sprite.spriteName + " color=" + sprite.color;
        tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
        if (text) s += " text=" + text.text + " color=" + text.color;
        tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
        if (animator && animator.Playing) s += " playing=" + animator.CurrentClip.name;
        return s;
    }
}
