/*
 * Plays the "shengcun" scene. Survival enters it from the menu with pass set to 1 by tapping
 * showFlase and then zhifuGold. Tests advance frames or climb with run.ClimbStars until a
 * condition holds, and read the Control1 on "role", some of its private fields through reflection.
 * The first 180 frames cover the start prompt, so most tests run them before climbing. Checks such
 * as Assert.False(run.Get("startEff")) use Unity's object-to-bool conversion, which is false once
 * the object is destroyed.
 */
using System.Linq;
using System.Reflection;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class SurvivalTests
{
    /// <summary>From "index" into survival as a player does (survival open, 20 gold).</summary>
    static GameRun Survival()
    {
        var run = GameRun.Menu(("pass", 1));
        run.Run("tap showFlase", "tap zhifuGold", "frames 2");
        Assert.Equal("shengcun", Application.loadedLevelName);
        return run;
    }

    static Control1 Role(GameRun run) { return run.Get("role").GetComponent<Control1>(); }
    /// <summary>
    /// A name Control1 does not declare as a private instance field makes GetField return null, and
    /// then GetValue throws.
    /// </summary>
    static object Field(GameRun run, string name) { return typeof(Control1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Role(run)); }
    static string Text(GameRun run, string name) { return run.Get(name).GetComponent<tk2dTextMesh>().text; }

    [Fact]
    public void J29_TheStartPromptBouncesTwiceThenTheGameStarts()
    {
        using (var run = Survival())
        {
            // After 20 frames the prompt is still up at full scale and NewGame is false.
            run.Run("frames 20");
            Assert.False(Role(run).NewGame);
            Assert.Equal(Vector3.one, run.Get("startEff").transform.localScale);
            // By frame 180 NewGame is true, startEff and hint are destroyed and ready is shown.
            run.Run("frames 160");
            Assert.True(Role(run).NewGame);
            Assert.False(run.Get("startEff"));
            Assert.True(run.Get("ready").activeSelf);
            Assert.False(run.Get("hint"));
        }
    }

    [Fact]
    public void J30_TheClimbGeneratesWhatIsAheadAndRemovesWhatIsBehind()
    {
        using (var run = Survival())
        {
            run.Run("frames 180");
            Transform role = run.Get("role").transform;
            // Before the climb, the scene holds more than ten stars, at least one item, with the
            // first at y 2048, no enemies and two ground pieces.
            Assert.True(run.Get("stars").transform.childCount > 10);
            Assert.True(run.Get("daojus").transform.childCount > 0);
            Assert.Equal(0, run.Get("AIs").transform.childCount);
            Assert.Equal(2048, run.Get("daojus").transform.GetChild(0).position.y);
            Assert.Equal(2, run.Get("bgGrounds").transform.childCount);
            run.Run("frames 40");
            // Forty frames later, the private floors list holds exactly one entry.
            Assert.Single(Field(run, "floors") as System.Collections.ArrayList);
            run.ClimbStars(() => role.position.y > 1200);
            Assert.NotEqual(0, role.position.x);
            Assert.True(run.Get("liuxing1").transform.childCount > 0);
            // Once the role is above y 1200, every star is less than 620 below it, so those
            // further down were removed. The last ground piece is also at y 2000 or higher.
            foreach (GameObject star in GameObject.FindGameObjectsWithTag("star")) Assert.True(star.transform.position.y > role.position.y - 620);
            Transform grounds = run.Get("bgGrounds").transform;
            Assert.True(grounds.GetChild(grounds.childCount - 1).position.y >= 2000);
        }
    }

    [Fact]
    public void J31_StarsCountEnemiesTakeThemAndItemsWork()
    {
        using (var run = Survival())
        {
            run.Run("frames 180");
            // By the time difficulty reaches 2, 50 stars have been collected.
            run.ClimbStars(() => (int)Field(run, "difficulty") == 2);
            Assert.Equal("50", Text(run, "starCount"));

            int stars = 0;
            // The count is compared with the one from the previous call before being stored. This
            // stops the climb at the first drop, when a hit costs 25 stars, as the private
            // lostStar records.
            run.ClimbStars(() => { bool hit = int.Parse(Text(run, "starCount")) < stars; stars = int.Parse(Text(run, "starCount")); return hit; }, true);
            Assert.Equal(25, Field(run, "lostStar"));

            // Touching the shield shows userdun, and the count taken next is the baseline for the
            // enemy climb.
            run.Touch((GameObject)Object.Instantiate(Resources.Load("dunpai")));
            Assert.True(run.Get("role/userdun").activeSelf);
            stars = int.Parse(Text(run, "starCount"));
            Transform role = run.Get("role").transform;
            // An enemy gone while not yet far below the role (where the climb removes them) was met.
            GameObject[] enemies = new GameObject[0];
            run.ClimbStars(() => { bool met = enemies.Any(a => !a && a.transform.position.y > role.position.y - 500); enemies = GameObject.FindGameObjectsWithTag("AI"); return met; }, true);
            // The count did not fall while the shield was on.
            Assert.True(int.Parse(Text(run, "starCount")) >= stars);

            // The magnet is reparented under the role when touched.
            var magnet = (GameObject)Object.Instantiate(Resources.Load("citie"));
            run.Touch(magnet);
            Assert.Equal(run.Get("role").transform, magnet.transform.parent);
            run.Touch((GameObject)Object.Instantiate(Resources.Load("qiqiu")));
            Assert.True(run.Get("role/qiu").activeSelf);
            run.Touch((GameObject)Object.Instantiate(Resources.Load("du")));
            Assert.True(run.Get("role/du").activeSelf);
            // San hides the du effect that du showed and sets the private chisan flag.
            run.Touch((GameObject)Object.Instantiate(Resources.Load("san")));
            Assert.False(run.Get("role/du").activeSelf);
            Assert.True((bool)Field(run, "chisan"));
        }
    }

    [Fact]
    public void J32_FallingEndsTheRunAndStarsBecomeGold()
    {
        using (var run = Survival())
        {
            run.Run("frames 180");
            run.ClimbStars(() => int.Parse(Text(run, "starCount")) >= 30);
            // Climbing continues until jiesuan appears, and then the game is frozen with timeScale
            // 0.
            run.ClimbStars(() => run.Get("jiesuan").activeSelf, false, -1);
            Assert.Equal(0, Time.timeScale);
            int stars = int.Parse(Text(run, "starCount"));
            // Waiting as many frames as there are stars lets the count-up finish. Gold is then 130
            // plus stars / 15 with integer division, for example 45 stars give 133.
            run.Run("frames " + stars);
            Assert.Equal((130 + stars / 15).ToString(), run.Save("jinbi"));
            Assert.Equal("0", Text(run, "text1"));
            Assert.NotEqual("0", Text(run, "text2"));
        }
    }

    [Fact]
    public void J33_PauseResumeReplayAndBack()
    {
        using (var run = Survival())
        {
            // Escape pauses the game with stop shown and time frozen, and begin restores timeScale
            // 1.
            run.Run("frames 180", "key Escape down", "frames 1", "key Escape up");
            Assert.True(run.Get("stop").activeSelf);
            Assert.Equal(0, Time.timeScale);
            run.Run("tap begin");
            Assert.Equal(1, Time.timeScale);
            Assert.False(run.Get("stop").activeSelf);

            // Losing and regaining focus pauses the game again.
            run.Run("focus false", "focus true");
            Assert.True(run.Get("stop").activeSelf);
            // again first asks through tishi1. fou cancels, while shi reloads shengcun and leaves
            // jinbi at 110.
            run.Run("tap begin", "tap again", "frames 1");
            Assert.True(run.Get("tishi1").activeSelf);
            run.Run("tap fou");
            Assert.False(run.Get("tishi1").activeSelf);
            Assert.Contains("scene shengcun", run.Run("tap again", "frames 1", "tap shi", "frames 1"));
            Assert.Equal("110", run.Save("jinbi"));

            run.Set("jinbi", 5);
            // With only 5 gold, a replay opens chongzhi instead. The paid Submit brings the gold
            // to 205.
            run.Run("frames 5", "tap again", "frames 1", "tap shi", "frames 1");
            Assert.True(run.Get("chongzhi").activeSelf);
            Activity.PayNextOrder();
            run.Run("tap Submit");
            Assert.Equal("205", run.Save("jinbi"));
            Assert.Contains("scene index", run.Run("tap backIndex", "frames 1"));
        }
    }
}
