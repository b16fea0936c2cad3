/*
 * Drives chapter and level selection through a scripted GameRun. Each test starts at the menu with
 * chosen save values and star records, taps into "daguanaka", then checks active objects,
 * positions and save keys. Chapters is the shared entry point, and it asserts the scene switch so
 * no later check runs against the menu. Commands are strings passed to run.Run, where "frames N"
 * lets N frames pass so slides and loads can finish, and the returned log is searched for entries
 * such as "scene index" or "tap 3: covered by lock3".
 */
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class SelectTests
{
    /// <summary>From "index" to the chapters, with the save values set first.</summary>
    static GameRun Chapters(int[] chapter1Stars, params (string key, int value)[] save)
    {
        // Menu opens the menu scene with the given key/value pairs in the save.
        var run = GameRun.Menu(save);
        // One star count per chapter 1 level, so new int[0] records no level at all.
        run.Stars(1, chapter1Stars);
        run.Run("tap beginOnce", "frames 6");
        Assert.Equal("daguanaka", Application.loadedLevelName);
        return run;
    }

    /// <summary>
    /// Twos(20) means 20 levels at 2 stars each, a total of 40, which is the "40" J12 expects in
    /// num1.
    /// </summary>
    static int[] Twos(int n) { return Enumerable.Repeat(2, n).ToArray(); }

    [Fact]
    public void J12_ChaptersOpenByTheirStarTotals()
    {
        // With no stars, both poin markers and both zhezhao covers stay active.
        using (var run = Chapters(new int[0]))
        {
            Assert.True(run.Get("poin1").activeSelf);
            Assert.True(run.Get("poin2").activeSelf);
            Assert.True(run.Get("zhezhao2").activeSelf);
            Assert.True(run.Get("zhezhao4").activeSelf);
        }
        // Forty chapter 1 stars plus guanka 75 open the next chapter, show newMap once and set
        // pass to "1". Leaving and re-entering the scene shows that newMap does not appear a
        // second time.
        using (var run = Chapters(Twos(20), ("guanka", 75)))
        {
            Assert.False(run.Get("poin1").activeSelf);
            Assert.True(run.Get("poin2").activeSelf);
            Assert.False(run.Get("zhezhao2").activeSelf);
            Assert.Equal("40", run.Get("UI/num1/TextMesh").GetComponent<tk2dTextMesh>().text);
            Assert.True(run.Get("newMap").activeSelf);
            Assert.False(run.Get("zhezhao4").activeSelf);
            Assert.Equal("1", run.Save("pass"));
            run.Run("tap backIndex", "frames 2", "tap beginOnce", "frames 6");
            Assert.False(run.Get("newMap").activeSelf);
        }
        using (var run = Chapters(Twos(20)))
        {
            // Chapter 2 stars are added after the scene is up, so the scene is loaded again before
            // poin2 and zhezhao3 are checked.
            run.Stars(2, Twos(20));
            Application.LoadLevel("daguanaka");
            run.Run("frames 2");
            Assert.False(run.Get("poin2").activeSelf);
            Assert.False(run.Get("zhezhao3").activeSelf);
        }
    }

    [Fact]
    public void J13_J14_AChapterPickSlidesToItsRelabelledGridAndSwipesPage()
    {
        using (var run = Chapters(Twos(20)))
        {
            // Chapter 2 records 3 stars for its first level and 1 for its second, and the grid
            // objects for that chapter are named from 26 on.
            run.Stars(2, 3, 1);
            run.Run("tap daguan2", "frames 25");
            Assert.Equal("2", run.Save("daguan"));
            // Within 25 frames the UI slides to x -200, and the grid keeps its 25 children, now
            // relabelled.
            Assert.Equal(-200, run.Get("UI").transform.localPosition.x);
            Transform grid = run.Get("xiaoguan").transform;
            Assert.Equal(25, grid.childCount);
            Assert.Equal("xiao1-2", grid.GetChild(24).GetComponent<tk2dSprite>().spriteName);
            // The level with 3 stars brings its third star forward to z -0.9. The level with 1
            // star leaves its second star at z 0.1. lock28 is pushed back to z 9, while lock29
            // stays in front at z -1.
            Assert.Equal(-0.9f, run.Get("xing26_3").transform.localPosition.z, 3);
            Assert.Equal(0.1f, run.Get("xing27_2").transform.localPosition.z, 3);
            Assert.Equal(9, run.Get("lock28").transform.localPosition.z);
            Assert.Equal(-1, run.Get("lock29").transform.localPosition.z);

            // This drag pages UI to x -320 and turns the second page marker black.
            run.Run("drag 400 200", "frames 30");
            Assert.Equal(-320, run.Get("UI").transform.localPosition.x);
            Assert.Equal(Color.black, run.Get("page2").GetComponent<tk2dSprite>().color);
            // A drag with the values 200 190 does not change the page, unlike the 400 200 drag
            // before it.
            run.Run("drag 200 190", "frames 30");
            Assert.Equal(-320, run.Get("UI").transform.localPosition.x);
            run.Run("tap backDaguan", "frames 40");
            Assert.Equal(0, run.Get("UI").transform.localPosition.x);
            // Pressing and releasing Escape on separate frames leaves the chapter screen for the
            // menu.
            Assert.Contains("scene index", run.Run("key Escape down", "frames 1", "key Escape up", "frames 1"));
        }
    }

    [Fact]
    public void J15_ALevelPickLoadsTheLevelAfterItsIntro()
    {
        using (var run = Chapters(new int[0]))
        {
            // "tap 1" taps the level 1 object. Its number is saved to xuanguan and Loading is
            // shown, and SuperAge is loaded within five frames.
            run.Run("tap daguan1", "frames 25", "tap 1");
            Assert.Equal("1", run.Save("xuanguan"));
            Assert.True(run.Get("Loading").activeSelf);
            Assert.Contains("scene SuperAge", run.Run("frames 5"));
        }
        using (var run = Chapters(new int[0]))
        {
            // With no stars, level 3 is still under its lock, so the tap hits lock3, nothing is
            // chosen and xuanguan stays "0".
            Assert.Contains("tap 3: covered by lock3", run.Run("tap daguan1", "frames 25", "tap 3", "frames 10"));
            Assert.Equal("0", run.Save("xuanguan"));
            run.Stars(1, 2, 2);
            // Stars for levels 1 and 2 only take effect after going back to the menu and
            // re-entering. Level 3 then shows its intro picture and a FloorEff clone, and stays in
            // daguanaka until SuperAge loads by frame 150.
            run.Run("tap backIndex", "frames 2", "tap beginOnce", "frames 6", "tap daguan1", "frames 25", "tap 3", "frames 10");
            Assert.Equal("g1-3", run.Get("g/picture").GetComponent<tk2dSprite>().spriteName);
            Assert.NotNull(run.Get("piaoyi(Clone)").GetComponent<FloorEff>());
            Assert.Equal("daguanaka", Application.loadedLevelName);
            Assert.Contains("scene SuperAge", run.Run("frames 150"));
        }
        // With four levels done and fufei1 at 0, tapping level 5 brings up poin instead of loading
        // a level.
        using (var run = Chapters(Twos(4), ("fufei1", 0)))
        {
            run.Run("tap daguan1", "frames 25", "tap 5", "frames 10");
            Assert.True(run.Get("poin").activeSelf);
            Assert.Equal("daguanaka", Application.loadedLevelName);
        }
    }

    [Fact]
    public void J16_TheStarterPackCostsFiveHundredGold()
    {
        using (var run = Chapters(new int[0], ("guanka", 1), ("fufei2", 1)))
        {
            // The first getlibao, made with no gold, opens chongzhi instead of buying.
            run.Run("tap openlibao", "frames 1", "tap getlibao", "frames 1");
            Assert.True(run.Get("chongzhi").activeSelf);
            run.Set("jinbi", 600);
            // The purchase costs 500 gold, so 600 leaves 100. It also sets daguan to 1, gives 4 of
            // each of the four items, hides libao and shows pop.
            run.Run("tap getlibao", "frames 10");
            Assert.Equal("100", run.Save("jinbi"));
            Assert.Equal("1", run.Save("daguan"));
            foreach (string item in new[] { "huoju", "shijian", "huoyan", "daliwan" }) Assert.Equal("4", run.Save(item));
            Assert.False(run.Get("libao").activeSelf);
            Assert.True(run.Get("pop").activeSelf);
        }
    }

    [Fact]
    public void J17_ChapterPassAndTheTips()
    {
        using (var run = Chapters(new int[0]))
        {
            // Chapter 2 is tapped with no stars, so poin appears and daguan stays "1".
            run.Run("tap daguan2", "frames 1");
            Assert.True(run.Get("poin").activeSelf);
            Assert.Equal("1", run.Save("daguan"));
            // PayPass raises daguan to 2 and sets fufei1 to 1. It also closes poin and slides the
            // UI to the chapter 2 grid at x -200.
            run.Run("tap PayPass", "frames 30");
            Assert.Equal("2", run.Save("daguan"));
            Assert.Equal("1", run.Save("fufei1"));
            Assert.False(run.Get("poin").activeSelf);
            Assert.Equal(-200, run.Get("UI").transform.localPosition.x);
            run.Run("tap LookStar", "frames 1");
            Assert.True(run.Get("lookover").activeSelf);
            // LookOver closes lookover, and Tishi opens tishi in the same run before the frame
            // passes.
            run.Run("tap LookOver", "tap Tishi", "frames 1");
            Assert.False(run.Get("lookover").activeSelf);
            Assert.True(run.Get("tishi").activeSelf);
            run.Run("tap Tishihide");
            Assert.False(run.Get("tishi").activeSelf);
        }
    }
}
