/*
 * Drives the menu scene through GameRun. Each test boots a fresh save, sometimes seeded with
 * values before the menu's scripts start, then sends taps, keys and frames to the host and checks
 * saved values, object state and printed output. In these tests a purchase goes through only after
 * Activity.PayNextOrder, and ShareSDK.AnswerNext sets how the next share ends. Tests that open
 * several runs dispose each one before the next, so every run starts from its own fresh save.
 */
using com.httpservices.service;
using com.unity3d.player;
using cn.sharesdk.unity3d;
using UnityEngine;
using Xunit;

public class IndexTests
{
    [Fact]
    public void J2_ClearDataRewritesTheSaveWithItsOwnValues()
    {
        using (var run = GameRun.Menu())
        {
            // ClearData writes fixed values into the save rather than emptying it: a fresh save
            // holds 150 gold (see the failed-share test), yet afterwards jinbi reads 500 and
            // guanka 53.
            run.Run("tap suofang", "frames 1", "tap ClearData");
            Assert.Equal("500", run.Save("jinbi"));
            Assert.Equal("53", run.Save("guanka"));
            Assert.Null(run.Save("version"));
        }
    }

    [Fact]
    public void J3_SoundSwitchesOffAndOnAndIsHonouredAtStart()
    {
        using (var run = GameRun.Menu())
        {
            // This reference is checked again at the end, after index has been reloaded, so the
            // same GameSound source is expected to survive the reload.
            var music = run.Get("GameSound").GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            run.Run("tap SoudCheck");
            Assert.Equal("0", run.Save("sound"));
            Assert.False(music.isPlaying);
            Assert.True(tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute);
            Assert.Equal(-1, run.Get("soudOff").transform.localPosition.z);
            // Reloading index shows that the saved 0 is applied at start: the off marker and the
            // silent music come back without any tap.
            Application.LoadLevel("index");
            run.Run("frames 2");
            Assert.Equal(-1, run.Get("soudOff").transform.localPosition.z);
            Assert.False(run.Get("GameSound").GetComponent<AudioSource>().isPlaying);
            run.Run("tap SoudCheck");
            Assert.Equal("1", run.Save("sound"));
            Assert.True(music.isPlaying);
        }
    }

    [Fact]
    public void J4_StartShowsLoadingAndOpensTheChapters()
    {
        using (var run = GameRun.Menu(("xuanguan", 3)))
        {
            // show Loading prints the object's active state, which is how the loading screen is
            // seen before daguanaka loads; the xuanguan seeded as 3 is reset to 0 along the way.
            string printed = run.Run("tap beginOnce", "frames 1", "show Loading", "frames 10");
            Assert.Contains("Loading active=True", printed);
            Assert.Contains("scene daguanaka", printed);
            Assert.Equal("0", run.Save("xuanguan"));
        }
    }

    [Fact]
    public void J5_SurvivalEntryShowsTheLockThenSpendsTwentyGold()
    {
        using (var run = GameRun.Menu())
        {
            run.Run("tap showFlase", "frames 1");
            Assert.Equal(-10, run.Get("tishi").transform.localPosition.z);
            Assert.False(run.Get("tishi2").activeSelf);
        }
        // fufei3=1 unlocks the mode, but 19 gold is one short of the 20 it costs, so the recharge
        // panel opens and nothing is taken.
        using (var run = GameRun.Menu(("fufei3", 1), ("jinbi", 19)))
        {
            run.Run("tap showFlase", "tap zhifuGold", "frames 1");
            Assert.True(run.Get("chongzhi").activeSelf);
            Assert.Equal("19", run.Save("jinbi"));
        }
        // With pass=1 the fresh save's gold pays: 150 - 20 = 130, and shengcun loads.
        using (var run = GameRun.Menu(("pass", 1)))
        {
            string printed = run.Run("tap showFlase", "tap zhifuGold", "frames 1");
            Assert.Contains("scene shengcun", printed);
            Assert.Equal("130", run.Save("jinbi"));
        }
    }

    [Fact]
    public void J6_J38_SurvivalUnlockIsPaidOnlyOnAPaidAnswer()
    {
        using (var run = GameRun.Menu())
        {
            // PayMoney records an order with Activity; unpaid, it leaves fufei3 at 0 and tishi3
            // open. After PayNextOrder, the next PayMoney succeeds.
            run.Run("tap showFlase", "tap kaiqi", "frames 1", "tap PayMoney");
            Assert.Equal("PAY_CODE_05", Activity.Orders[Activity.Orders.Count - 1]);
            Assert.Equal("0", run.Save("fufei3"));
            Assert.True(run.Get("tishi3").activeSelf);
            Activity.PayNextOrder();
            run.Run("tap PayMoney");
            Assert.Equal("1", run.Save("fufei3"));
            Assert.Equal("UI-5", run.Get("shengcun").GetComponent<tk2dSlicedSprite>().spriteName);
            Assert.False(run.Get("tishi3").activeSelf);
        }
    }

    [Fact]
    public void J7_RechargePicksAPlanAndAddsItsGoldOnlyWhenPaid()
    {
        using (var run = GameRun.Menu(("pass", 1), ("jinbi", 0)))
        {
            // Choosing cz3 brings it to z=-1 and cz1 to z=1; once the order is paid, Submit adds
            // that plan's 700 to the 0 gold.
            run.Run("tap showFlase", "tap zhifuGold", "frames 1", "tap cz3");
            Assert.Equal(-1, run.Get("cz3").transform.localPosition.z);
            Assert.Equal(1, run.Get("cz1").transform.localPosition.z);
            Activity.PayNextOrder();
            run.Run("tap Submit");
            Assert.Equal("700", run.Save("jinbi"));
            Assert.False(run.Get("chongzhi").activeSelf);
        }
        using (var run = GameRun.Menu(("pass", 1), ("jinbi", 0)))
        {
            run.Run("tap showFlase", "tap zhifuGold", "frames 1", "tap Submit");
            Assert.Equal("0", run.Save("jinbi"));
            Assert.False(run.Get("chongzhi").activeSelf);
        }
    }

    [Fact]
    public void J8_ShopOpensOnlyAfterTheFirstLevel()
    {
        using (var run = GameRun.Menu())
        {
            // On a fresh save the shop button only shows shopPint; with guanka=1 and fufei2=1 it
            // loads UI_shop instead.
            run.Run("tap shop", "frames 1");
            Assert.True(run.Get("shopPint").activeSelf);
            run.Run("tap close", "frames 1");
            Assert.False(run.Get("shopPint").activeSelf);
        }
        using (var run = GameRun.Menu(("guanka", 1), ("fufei2", 1)))
            Assert.Contains("scene UI_shop", run.Run("tap shop", "frames 1"));
    }

    [Fact]
    public void J9_ASuccessfulSharePaysOncePerPlatform()
    {
        using (var run = GameRun.Menu())
        {
            // With no answer queued, the share succeeds: it adds 100 gold (150 to 250) and sets
            // Tencent to 1. A second share pays nothing and leaves shareOk hidden.
            run.Run("tap ShowShare", "frames 1");
            Assert.True(run.Get("sharePint").activeSelf);
            string printed = run.Run("tap share");
            Assert.Contains("\"title\":\"SuperAge\"", printed);
            Assert.Equal("250", run.Save("jinbi"));
            Assert.Equal("1", run.Save("Tencent"));
            Assert.True(run.Get("shareOk").activeSelf);
            run.Run("tap userFalse", "tap ShowShare", "tap share", "tap userFalse");
            Assert.Equal("250", run.Save("jinbi"));
            Assert.False(run.Get("shareOk").activeSelf);
        }
    }

    [Fact]
    public void J9_AFailedOrCancelledSharePaysNothing()
    {
        using (var run = GameRun.Menu())
        {
            // AnswerNext covers only the next share, so it is queued again before the second one.
            ShareSDK.AnswerNext(ResponseState.Fail);
            Assert.Contains("fail! error code", run.Run("tap ShowShare", "tap share"));
            ShareSDK.AnswerNext(ResponseState.Cancel);
            Assert.Contains("cancel !", run.Run("tap ShowShare", "tap share"));
            Assert.Equal("150", run.Save("jinbi"));
            Assert.False(run.Get("shareOk").activeSelf);
        }
    }

    [Fact]
    public void J10_BackKeyShowsQuitAndQuitEndsTheGame()
    {
        using (var run = GameRun.Menu())
        {
            // A frame passes between key down and key up so that the scripts see the key while it
            // is held.
            run.Run("key Escape down", "frames 1", "key Escape up");
            Assert.True(run.Get("quit").activeSelf);
            run.Run("tap showHide");
            Assert.False(run.Get("quit").activeSelf);
            Assert.False(run.Get("black").activeSelf);
            run.Run("key Escape down", "frames 1", "tap Quit");
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void J11_AReturningPlayerSeesThePopOnce()
    {
        // guanka=2 marks a returning player: fufei2 is already 1 when Menu returns, and the pop
        // shows above centre before being hidden within 100 more frames.
        using (var run = GameRun.Menu(("guanka", 2)))
        {
            Assert.Equal("1", run.Save("fufei2"));
            run.Run("frames 30");
            GameObject pop = run.Get("pop");
            Assert.True(pop.activeSelf);
            Assert.Equal(1, pop.transform.localScale.x);
            Assert.True(pop.transform.localPosition.y > 0);
            run.Run("frames 100");
            Assert.False(pop.activeSelf);
        }
    }

    [Fact]
    public void J39_TheDataServiceAnswersAndFailsWithEmptyData()
    {
        using (var run = new GameRun())
        {
            // Clear empties the stub store, so the first query takes the empty path: the array
            // comes back with null cells and Empty Data is printed.
            DataHandle.Clear();
            var net = new netUntils();
            Assert.True(net.isConnect());
            string[,] empty = net.GetScoreListForUnity(1, 10);
            Assert.Null(empty[0, 0]);
            Assert.Contains("Empty Data", run.Output);
            // Scores come back highest first, so p2 with 50 leads; a key with no scores gives two
            // nulls.
            netUntils.dataHandle.Call("AddScore", 1, "p1", 30);
            netUntils.dataHandle.Call("AddScore", 1, "p2", 50);
            string[,] list = net.GetScoreListForUnity(1, 10);
            Assert.Equal("p2", list[0, 0]);
            Assert.Equal(new[] { "1", "50" }, net.GetRankAndScore(1));
            Assert.Equal(new string[2], net.GetRankAndScore(2));
            Assert.True(net.RecordPayInfo(6));
            Assert.Equal(new[] { 6 }, DataHandle.getInstance(UnityPlayer.currentActivity).payRecords);

            // Without the activity the service cannot be had, and the game goes on without it.
            Activity activity = UnityPlayer.currentActivity;
            // The cached handle is cleared as well, so isConnect must look the service up through
            // the missing activity; finally puts the activity back because it is static and shared
            // by later tests.
            netUntils.dataHandle = null;
            UnityPlayer.currentActivity = null;
            try { Assert.False(new netUntils().isConnect()); }
            finally { UnityPlayer.currentActivity = activity; }
        }
    }
}
