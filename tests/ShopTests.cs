/*
 * Exercises the UI_shop scene. Shop starts at the menu with the given save values, sets guanka and
 * fufei2 to 1, loads the shop directly and waits three frames so its texts and positions are set
 * before any check. Tests then read text meshes, colors, z positions, colliders and save keys. A
 * payment only succeeds when Activity.PayNextOrder is called right before the tap that starts it.
 * J36 shows this, since its first OneKeyUp without that call leaves xingyun at 0.
 */
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static GameRun Shop(params (string key, int value)[] save)
    {
        var run = GameRun.Menu(save);
        run.Set("guanka", 1);
        run.Set("fufei2", 1);
        Application.LoadLevel("UI_shop");
        run.Run("frames 3");
        return run;
    }

    /// <summary>
    /// Reads the tk2dTextMesh text of the object found under the given name.
    /// </summary>
    static string Text(GameRun run, string name) { return run.Get(name).GetComponent<tk2dTextMesh>().text; }

    [Fact]
    public void J34_TheShopShowsGoldLevelsAndPrices()
    {
        using (var run = Shop(("jinbi", 80), ("hudun", 5), ("citie", 2), ("huoyan", 7)))
        {
            Assert.Equal("80", Text(run, "userGold"));
            // At 80 gold, the 75 shown in gold_2 is white while gold_7 is red.
            Assert.Equal("75", Text(run, "gold_2"));
            Assert.Equal("7", Text(run, "huoyanText"));
            // An item's level is shown by z position. With citie at 2, citie2 sits at z -2 and
            // citie3 at z 0.
            Assert.Equal(-2, run.Get("citie2").transform.localPosition.z);
            Assert.Equal(0, run.Get("citie3").transform.localPosition.z);
            Assert.Equal(Color.white, run.Get("gold_2").GetComponent<tk2dTextMesh>().color);
            Assert.Equal(Color.red, run.Get("gold_7").GetComponent<tk2dTextMesh>().color);
            // With hudun at 5, its price collider is off and the tap is logged as disabled.
            Assert.False(run.Get("hudun/price").GetComponent<BoxCollider>().enabled);
            Assert.Contains("disabled", run.Run("tap hudun/price"));
        }
    }

    [Fact]
    public void J35_BuyingSpendsGoldAndShortGoldOffersRecharge()
    {
        using (var run = Shop(("jinbi", 200)))
        {
            // The hudun tap takes 30 of the 200 gold, raises hudun to 1 and shows the next price
            // of 50 in gold_1.
            run.Run("tap hudun/price", "frames 2");
            Assert.Equal("170", run.Save("jinbi"));
            Assert.Equal("1", run.Save("hudun"));
            Assert.Equal("50", Text(run, "gold_1"));
            Assert.True(run.Get("pop").activeSelf);
            run.Run("tap huoyanDown", "frames 2");
            Assert.Equal("3", run.Save("huoyan"));
            Assert.Equal("3", Text(run, "huoyanText"));
            // Tapping daliwanDown opens lackGold, and daliwan reads "2" after the tap.
            run.Run("tap daliwanDown", "frames 2");
            Assert.True(run.Get("lackGold").activeSelf);
            Assert.Equal("2", run.Save("daliwan"));
            // userTrue brings chongzhi forward to z -10. A paid cz2 order, once Submit is tapped,
            // brings the gold to 542 and moves chongzhi back to z 10.
            run.Run("tap userTrue", "frames 1");
            Assert.Equal(-10, run.Get("chongzhi").transform.localPosition.z);
            Activity.PayNextOrder();
            run.Run("tap cz2", "tap Submit");
            Assert.Equal("542", run.Save("jinbi"));
            Assert.Equal(10, run.Get("chongzhi").transform.localPosition.z);
        }
    }

    [Fact]
    public void J36_OneKeyMaxNeedsAPaidAnswer()
    {
        using (var run = Shop())
        {
            // onekey3 opens the onkeyUp panel.
            run.Run("tap onekey3", "frames 1");
            Assert.True(run.Get("onkeyUp").activeSelf);
            run.Run("tap OneKeyUp");
            Assert.Equal("0", run.Save("xingyun"));
            Activity.PayNextOrder();
            // Once paid, OneKeyUp sets xingyun to 5, closes the panel and disables the onekey3
            // collider.
            run.Run("tap OneKeyUp");
            Assert.Equal("5", run.Save("xingyun"));
            Assert.False(run.Get("onkeyUp").activeSelf);
            Assert.False(run.Get("xingyun/onekey3").GetComponent<BoxCollider>().enabled);
        }
    }

    [Fact]
    public void J37_PagesSlideAndBackReturnsToTheMenu()
    {
        using (var run = Shop())
        {
            // Right and Left each slide moveDiv by 150 over 40 frames, and this drag gives the
            // same -150 as Right.
            run.Run("tap Right", "frames 40");
            Assert.Equal(-150, run.Get("moveDiv").transform.localPosition.x);
            run.Run("tap Left", "frames 40");
            Assert.Equal(0, run.Get("moveDiv").transform.localPosition.x);
            run.Run("drag 500 100", "frames 40");
            Assert.Equal(-150, run.Get("moveDiv").transform.localPosition.x);
            Assert.Contains("scene index", run.Run("tap backIndex", "frames 1"));
        }
    }
}
