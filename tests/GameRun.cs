using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One game started through the host, from a fresh save (or the given one), its output captured.</summary>
public sealed class GameRun : IDisposable
{
    // ToolXML caches the save path, so every test of a run shares one folder.
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    static readonly TextWriter Console0 = Console.Out;
    readonly StringWriter output = new StringWriter();

    public GameRun(string save = null)
    {
        Directory.CreateDirectory(Folder);
        string file = Path.Combine(Folder, "userinfo.xml");
        File.Delete(file);
        if (save != null) File.WriteAllText(file, save);
        Console.SetOut(output);
        Player.Boot(Folder);
    }

    /// <summary>Boots to "index" with the given save values set before its scripts start.</summary>
    public static GameRun Menu(params (string key, int value)[] save)
    {
        var run = new GameRun();
        run.Run("frames 1");
        foreach (var s in save) run.Set(s.key, s.value);
        run.Run("frames 2");
        return run;
    }

    /// <summary>Boots, then loads the level scene for the chapter and level, as selectIndex does.</summary>
    public static GameRun Level(int chapter, int level, params (string key, int value)[] save)
    {
        var run = Menu(save);
        run.Set("daguan", chapter);
        run.Set("xuanguan", level);
        Application.LoadLevel("SuperAge");
        run.Run("frames 1");
        return run;
    }

    public Control Role { get { return Get("role").GetComponent<Control>(); } }

    /// <summary>Runs the opening until play starts.</summary>
    public void Play()
    {
        for (int i = 0; i < 800 && !(Role.readyState == 1 && Role.findJewel == 3); i++) Player.Frames(1);
        Assert.Equal(1, Role.readyState);
    }

    /// <summary>Puts the role just above an object and lets it fall onto it.</summary>
    public void LandOn(GameObject floor, int frames = 12)
    {
        Role.ySpeed = 0;
        Get("role").transform.localPosition = floor.transform.localPosition + new Vector3(0, 60, -4);
        Player.Frames(frames);
    }

    /// <summary>Moves an object onto the role, so that the next fixed step touches it.</summary>
    public void Touch(GameObject item, int frames = 2)
    {
        item.transform.position = Get("role").transform.position;
        Player.Frames(frames);
    }

    /// <summary>
    /// Plays by tilt alone until done (for a minute at most): after each bounce the role rises straight,
    /// then steers to the first of the floors above the one it left, and to the goal past the last.
    /// </summary>
    public void Climb(Transform[] floors, Transform goal, Func<bool> done)
    {
        Transform role = Get("role").transform, target = floors[0];
        float last = 0;
        for (int f = 0; f < 3600 && !done(); f++)
        {
            float ySpeed = Role.ySpeed, dx = target.position.x - role.position.x;
            if (ySpeed > 5 && last <= 0) target = floors.FirstOrDefault(t => t.position.y > role.position.y - 55) ?? goal;
            last = ySpeed;
            Run("tilt " + (ySpeed > 4 || Math.Abs(dx) < 15 ? 0 : Math.Sign(dx) * 0.5f), "frames 1");
        }
    }

    /// <summary>
    /// Survival played by tilt alone until done (two minutes at most): the role steers, the short way round
    /// the screen's wrap, toward the nearest star above it, or toward an enemy less than 500 above that it
    /// can reach when enemies are sought, or away from that star when toward is -1.
    /// </summary>
    public void ClimbStars(Func<bool> done, bool enemies = false, int toward = 1)
    {
        Transform role = Get("role").transform;
        Func<GameObject, float> dx = g => { float d = g.transform.position.x - role.position.x; return Math.Abs(d) > 330 ? d - Math.Sign(d) * 660 : d; };
        bool over = false;
        for (int f = 0; f < 7200 && !(over = done()); f++)
        {
            var above = GameObject.FindGameObjectsWithTag("star").Concat(GameObject.FindGameObjectsWithTag("AI"))
                .Where(g => g.collider.enabled && g.transform.position.y > role.position.y)
                .OrderBy(g => Vector3.Distance(g.transform.position, role.position)).ToList();
            GameObject aim = above.FirstOrDefault(g => enemies && g.tag == "AI" && g.transform.position.y - role.position.y < 500
                && g.transform.position.y - role.position.y > 1.5f * Math.Abs(dx(g))) ?? above.FirstOrDefault(g => g.tag == "star");
            float x = aim ? dx(aim) : 0;
            Run("tilt " + (Math.Abs(x) < 10 ? 0 : toward * Math.Sign(x) * 0.5f), "frames 1");
        }
        Assert.True(over);
    }

    /// <summary>Records stars for the next levels of a chapter, as a level end does.</summary>
    public void Stars(int chapter, params int[] stars)
    {
        foreach (int n in stars) ToolXML.UpdateXing(chapter.ToString(), n, "add", 0);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) Player.Run(c);
        return output.ToString().Substring(from);
    }

    public string Save(string key) { return ToolXML.ReadXml(key); }
    public void Set(string key, int value) { ToolXML.UpdateFreeXml(key, value); }
    public GameObject Get(string name) { return Player.Get(name); }

    public void Dispose() { Console.SetOut(Console0); }
}
