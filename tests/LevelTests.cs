/*
 * Plays the level scene through GameRun. Each test boots into SuperAge for a chapter and level and
 * usually waits out the opening with Play. It then places the role or items directly and steps
 * frames to check floors, pickups, the time bar, the level end and the tutorial. Only the tutorial
 * reaches its goals by play, with Climb steering by tilt. Where the layout depends on recorded
 * stars, the stars are written first and SuperAge is loaded again so that the rebuilt scene reads
 * them.
 */
using System.Linq;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Enumerating a Transform yields only its immediate children, so nested objects are left out.
    /// </summary>
    static GameObject[] Children(GameRun run, string name) { return run.Get(name).transform.Cast<Transform>().Select(t => t.gameObject).ToArray(); }

    [Fact]
    public void J18_TheLevelIsBuiltFromItsLayout()
    {
        using (var run = GameRun.Level(1, 3))
        {
            // Two star records are written for chapter 1 before the reload, so level 3 is built
            // with them in the save.
            run.Stars(1, 2, 2);
            Application.LoadLevel("SuperAge");
            run.Run("frames 2");
            string[] floors = Children(run, "tiaobans").Select(g => g.name).ToArray();
            foreach (string kind in new[] { "tiaoban2", "lieban1", "duanmu1", "piaozuo1", "piaoyou1", "piaoshang1", "piaoxia1", "fanping", "fanshu", "jianban", "tanban", "youban" })
                Assert.Contains(kind, floors);
            // Compared to zero decimals to absorb float error in the rotation.
            Assert.Equal(90, run.Get("fanshu").transform.localEulerAngles.z, 0);
            Assert.Equal(new Vector3(900, 1500, 5), run.Get("dianban").transform.localPosition);
            Assert.Equal(2, run.Get("beijing").GetComponent<PrefabBrick>().huojuArray.Count);
            Assert.Equal(3, Children(run, "baoshis").Count(g => g.name == "dan"));
            Assert.Equal(2, Children(run, "test").Length);
            // The role may already have picked up a gem placed where it stands.
            Assert.InRange(Children(run, "jinbis").Count(g => g.name == "baoshi"), 39, 40);
            Assert.Single(Children(run, "jinbis").Where(g => g.name == "key"));
            Assert.Equal(new Vector3(1300, 1800, 5), run.Get("zuanshi(Clone)").transform.position);
        }
    }

    [Fact]
    public void J18_EveryLevelOfTheThreeChaptersHasItsPlatformsAndDiamond()
    {
        // Builds all 75 levels, 25 in each of chapters 1 to 3, each in its own run; the
        // chapter-level text names the failing level, and any exception printed while building
        // fails it too.
        for (int chapter = 1; chapter <= 3; chapter++)
            for (int level = 1; level <= 25; level++)
                using (var run = GameRun.Level(chapter, level))
                {
                    run.Run("frames 30");
                    Assert.True(Children(run, "tiaobans").Length >= 5, chapter + "-" + level);
                    Assert.True(run.Get("zuanshi(Clone)"));
                    Assert.DoesNotContain("Exception", run.Output);
                }
    }

    [Fact]
    public void J19_TheOpeningPansToTheDiamondAndBackThenTheReadyPromptBounces()
    {
        using (var run = GameRun.Level(1, 3))
        {
            Transform camera = run.Get("Camera").transform;
            // The opening pan reaches the diamond at y=1800 within 60 frames and returns to -100
            // within 180 more; findJewel is 1 at the diamond and 3 once back.
            run.Run("frames 60");
            Assert.Equal(1800, camera.position.y);
            Assert.Equal(1, run.Role.findJewel);
            run.Run("frames 180");
            Assert.Equal(3, run.Role.findJewel);
            Assert.Equal(-100, camera.position.y);
            Assert.True(run.Get("readys").activeSelf);
            Assert.Equal(0, run.Role.readyState);
            run.Play();
            // After Play the ready prompt and randPoint are destroyed, and a destroyed Unity
            // object compares false.
            Assert.False(run.Get("readys"));
            Assert.False(run.Get("randPoint"));
        }
        // A diamond at a height that the camera's blend reaches only up to rounding, both ways.
        using (var run = GameRun.Level(1, 3))
        {
            run.Run("frames 1");
            Transform diamond = run.Get("zuanshi(Clone)").transform;
            // The diamond is moved only after the first frame, once it exists; the opening must
            // still reach findJewel 3 within 240 frames.
            diamond.position = new Vector3(diamond.position.x, 1000.2f, diamond.position.z);
            run.Run("frames 240");
            Assert.Equal(3, run.Role.findJewel);
            Assert.True(run.Get("readys").activeSelf);
        }
    }

    [Fact]
    public void J20_TiltSteersTheRoleWhichBouncesWrapsAndIsFollowed()
    {
        using (var run = GameRun.Level(1, 3))
        {
            run.Play();
            Transform role = run.Get("role").transform;
            // Six frames are enough to fall the 60 units onto tiaoban1 and bounce, so ySpeed is
            // positive. Ten frames of right tilt move the role more than 50 units, and the
            // camera's x follows it.
            run.LandOn(run.Get("tiaoban1"), 6);
            Assert.True(run.Role.ySpeed > 0);
            float x = role.localPosition.x;
            run.Run("tilt 0.5", "frames 10");
            Assert.True(role.localPosition.x > x + 50);
            Assert.Equal(role.localPosition.x, run.Get("Camera").transform.position.x, 0);
            run.Run("tilt -0.5", "frames 10");
            Assert.True(role.localPosition.x < x + 50);
            run.Run("tilt 0");
            // Put past the right edge at x=2470, the role is at x=-120 one frame later, and the
            // camera has risen above -100. Left at y=1100, the role ends lower within 60 frames.
            role.localPosition = new Vector3(2470, 800, 1);
            run.Run("frames 1");
            Assert.Equal(-120, role.localPosition.x);
            Assert.True(run.Get("Camera").transform.position.y > -100);
            role.localPosition = new Vector3(1000, 1100, 1);
            run.Run("frames 60");
            Assert.True(role.localPosition.y < 1100);
        }
    }

    [Fact]
    public void J21_StageOnePlatformKinds()
    {
        using (var run = GameRun.Level(1, 3))
        {
            run.Play();
            // Four frames after each landing give one bounce; tanban's bounce speed must exceed
            // the plain floor's by more than 2.
            run.LandOn(run.Get("tiaoban1"), 4);
            float plain = run.Role.ySpeed;
            run.LandOn(run.Get("tanban"), 4);
            Assert.True(run.Role.ySpeed > plain + 2);

            GameObject lieban = run.Get("lieban1");
            // lieban1 cracks on the first landing (sprite lieban2) and vanishes within 40 frames
            // of the second. While the role bounces on tiaoban1 it returns whole within 320
            // frames.
            run.LandOn(lieban);
            Assert.Equal("lieban2", lieban.GetComponent<tk2dSprite>().spriteName);
            run.LandOn(lieban, 40);
            Assert.False(lieban.activeSelf);
            run.LandOn(run.Get("tiaoban1"), 320);
            Assert.True(lieban.activeSelf);
            Assert.Equal("lieban", lieban.GetComponent<tk2dSprite>().spriteName);

            GameObject log = run.Get("duanmu1");
            run.LandOn(log, 40);
            Assert.False(log.activeSelf);

            Vector3 left = run.Get("piaozuo1").transform.position, up = run.Get("piaoshang1").transform.position;
            float flat = run.Get("fanping").transform.localEulerAngles.z;
            // Within 150 frames the drifting floors leave their start and fanping turns, while
            // jianban keeps its 180 degrees.
            run.Run("frames 150");
            Assert.NotEqual(left.x, run.Get("piaozuo1").transform.position.x);
            Assert.True(run.Get("piaoshang1").transform.position.y > up.y);
            Assert.NotEqual(flat, run.Get("fanping").transform.localEulerAngles.z);
            Assert.Equal(180, run.Get("jianban").transform.localEulerAngles.z, 0);

            GameObject current = run.Get("dianban").transform.GetChild(0).gameObject;
            bool seen = false;
            // The current under dianban switches on at some point; up to 500 single frames are
            // stepped until it is seen active.
            for (int i = 0; i < 500 && !seen; i++) { run.Run("frames 1"); seen = current.activeSelf; }
            Assert.True(seen);
        }
    }

    [Fact]
    public void J21_StageThreePlatformKinds()
    {
        using (var run = GameRun.Level(3, 1))
        {
            run.Play();
            Transform role = run.Get("role").transform;
            // Three frames after landing on floor 0, the role stands at floor 1's x.
            run.LandOn(run.Get("tiaobans/0"), 3);
            Assert.Equal(run.Get("tiaobans/1").transform.position.x, role.position.x);

            GameObject cloud = run.Get("yunyou");
            run.LandOn(cloud, 2);
            Assert.Equal(2, cloud.GetComponent<yunMove>().move);

            // Hidden floors are tagged hide and named by number; landing on 0 turns on the
            // renderer of 1.
            GameObject hidden = Children(run, "tiaobans").First(g => g.tag == "hide" && g.name == "1");
            Assert.False(hidden.GetComponent<Renderer>().enabled);
            run.LandOn(Children(run, "tiaobans").First(g => g.tag == "hide" && g.name == "0"), 4);
            Assert.True(hidden.GetComponent<Renderer>().enabled);

            GameObject trap = run.Get("xianjing1");
            // After 100 frames on xianjing1 the trap's second child is active and the role's xian
            // is "0".
            run.LandOn(trap, 100);
            Assert.True(trap.transform.GetChild(1).gameObject.activeSelf);
            Assert.Equal("0", run.Role.xian);
        }
    }

    /// <summary>
    /// Loads a prefab from Resources and instantiates it; the cast expects the asset to be a
    /// GameObject.
    /// </summary>
    static GameObject Made(string prefab) { return (GameObject)Object.Instantiate(Resources.Load(prefab)); }

    [Fact]
    public void J22_PowerUpPickups()
    {
        using (var run = GameRun.Level(1, 3, ("hudun", 2), ("citie", 1)))
        {
            run.Play();
            Transform time = run.Get("time").transform;
            GameObject magnet = Made("citie");
            // Once touched, the magnet is parented to the role, and it is destroyed within 450
            // frames.
            run.Touch(magnet);
            Assert.Equal(run.Get("role").transform, magnet.transform.parent);
            run.Run("frames 450");
            Assert.False(magnet);

            // The bar is set to half so that changes show, and ySpeed is made negative so the item
            // is met while falling. Under the shield, a jianban hit leaves the bar at 0.5. Once
            // the shield lapses within 560 frames, a jianban1 hit adds 5/60 of the half: 0.5 + 0.5
            // * 5 / 60 = 0.5417, 0.54 to two places.
            time.localScale = new Vector3(0.5f, 1, 1);
            run.Role.ySpeed = -1;
            run.Touch(Made("dunpai"));
            Assert.True(run.Get("userdun").activeSelf);
            run.Touch(run.Get("jianban").transform.GetChild(0).gameObject);
            Assert.Equal(0.5f, time.localScale.x, 2);
            run.Run("frames 560");
            Assert.False(run.Get("userdun").activeSelf);
            time.localScale = new Vector3(0.5f, 1, 1);
            run.Role.ySpeed = -1;
            run.Touch(Made("jianban1").transform.GetChild(0).gameObject);
            Assert.Equal(0.5f + 0.5f * 5 / 60, time.localScale.x, 2);

            // qiqiu, du and san each switch on the role's matching child, and each new one turns
            // the previous one off. With san active, 10 frames of falling must print no exception
            // and keep ySpeed between -1.5 and -1.
            run.Touch(Made("qiqiu"));
            Assert.True(run.Get("role/qiu").activeSelf);
            run.Touch(Made("du"));
            Assert.True(run.Get("role/du").activeSelf);
            Assert.False(run.Get("role/qiu").activeSelf);
            run.Touch(Made("san"));
            Assert.False(run.Get("role/du").activeSelf);
            run.Role.ySpeed = -1;
            Assert.DoesNotContain("Exception", run.Run("frames 10"));
            Assert.True(run.Get("role/san").activeSelf);
            Assert.InRange(run.Role.ySpeed, -1.5f, -1);
        }
    }

    [Fact]
    public void J22_GemsEggsCurrentKeyAndArrows()
    {
        using (var run = GameRun.Level(1, 3, ("guanka", 2)))
        {
            // Chapter 1 gets two 3-star records and SuperAge is reloaded before Play, so the
            // layout matches a save that already has those stars.
            run.Stars(1, 3, 3);
            Application.LoadLevel("SuperAge");
            run.Run("frames 1");
            run.Play();
            Transform time = run.Get("time").transform;
            time.localScale = new Vector3(0.6f, 1, 1);
            // Touching baoshi takes the bar from 0.6 to 0.59 and sets shoushang's sprite to
            // addTime.
            run.Touch(run.Get("baoshi"));
            Assert.Equal(0.59f, time.localScale.x, 2);
            Assert.Equal("addTime", run.Get("shoushang").GetComponent<tk2dSprite>().spriteName);

            GameObject current = run.Get("dianban").transform.GetChild(0).gameObject;
            current.SetActive(true);
            // The current scales the bar by 65/60: 0.59 * 65 / 60 = 0.639, 0.64 to two places.
            run.Touch(current);
            Assert.Equal(0.59f * 65 / 60, time.localScale.x, 2);

            var gold = run.Get("role").GetComponent<Gold_Scrip>();
            run.Touch(run.Get("dan"));
            Assert.Equal(1, gold.dan);
            Assert.Equal(5, gold.jinbiCount);
            // Two coins taken within a second are both counted and removed.
            GameObject[] coins = { Made("jinbi"), Made("jinbi") };
            // Clones carry a (Clone) suffix, so each is renamed like the placed coins. They are
            // touched 10 frames apart; 60 frames later both are destroyed and the count has gone
            // from 5 to 7.
            foreach (GameObject coin in coins) { coin.name = "jinbi"; run.Touch(coin, 10); }
            run.Run("frames 60");
            Assert.False(coins[0] || coins[1]);
            Assert.Equal(7, gold.jinbiCount);

            run.Touch(run.Get("key"));
            Assert.Equal("3", run.Save("guanka"));
            Assert.Equal(new[] { "0", "3", "3", "0" }, ToolXML.ReadXing("1"));

            var arrows = run.Get("beijing").GetComponent<PrefabBrick>().huojuArray;
            GameObject first = (GameObject)arrows[0], second = (GameObject)arrows[1];
            // The first arrow is switched on by hand; touching it hides it and shows the next one
            // in huojuArray.
            first.SetActive(true);
            run.Touch(first);
            Assert.False(first.activeSelf);
            Assert.True(second.activeSelf);
        }
    }

    [Fact]
    public void J23_ItemsAreCountedSavedAndBought()
    {
        using (var run = GameRun.Level(1, 3, ("huoju", 1)))
        {
            run.Play();
            // With one huoju, daoju-1 spends it (X0) and shows the compass. A second tap with none
            // left opens daojuPay and stops time, and addDaoju buys one, leaving 82 gold, and
            // restarts time.
            run.Run("tap daoju-1", "frames 1");
            Assert.Equal("0", run.Save("huoju"));
            Assert.Equal("X0", run.Get("daoju-1/count").GetComponent<tk2dTextMesh>().text);
            Assert.True(run.Get("compass").GetComponent<Renderer>().enabled);
            run.Run("tap daoju-1", "frames 1");
            Assert.True(run.Get("daojuPay").activeSelf);
            Assert.Equal(0, Time.timeScale);
            run.Run("tap addDaoju");
            Assert.Equal("82", run.Save("jinbi"));
            Assert.Equal("1", run.Save("huoju"));
            Assert.Equal("X1", run.Get("daoju-1/count").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(1, Time.timeScale);

            run.Get("time").transform.localScale = new Vector3(0.5f, 1, 1);
            run.Run("tap daoju-4", "frames 1");
            Assert.Equal("1", run.Save("shijian"));
            Assert.True(run.Get("timeFull").activeSelf);

            // With 10 gold the second daoju-4 tap reaches the recharge panel, and an unpaid Submit
            // closes it with the 10 kept. With 100 gold, quitPay closes the item purchase and
            // restores timeScale 1.
            run.Set("jinbi", 10);
            run.Run("tap daoju-4", "tap daoju-4", "frames 1");
            Assert.True(run.Get("chongzhi").activeSelf);
            run.Run("tap Submit");
            Assert.False(run.Get("chongzhi").activeSelf);
            Assert.Equal("10", run.Save("jinbi"));
            run.Set("jinbi", 100);
            run.Run("tap daoju-4", "frames 1", "tap quitPay");
            Assert.False(run.Get("daojuPay").activeSelf);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void J24_TheTimeBarRunsWarnsAndOffersTheComeback()
    {
        using (var run = GameRun.Level(1, 3))
        {
            run.Play();
            Transform time = run.Get("time").transform;
            // After 60 frames of play the bar reads 1/60, to three places.
            run.Run("frames 60");
            Assert.Equal(1f / 60, time.localScale.x, 3);
            // At 0.79 the warning appears within 60 frames; at 0.99 the bar fills, point_Back
            // opens and time stops.
            time.localScale = new Vector3(0.79f, 1, 1);
            run.Run("frames 60");
            Assert.True(run.Get("timeWarn").activeSelf);
            time.localScale = new Vector3(0.99f, 1, 1);
            run.Run("frames 60");
            Assert.True(run.Get("point_Back").activeSelf);
            Assert.Equal(0, Time.timeScale);
            // The first ComeBack is unpaid, so the offer stays open; after PayNextOrder the second
            // one closes it, shows timeFull and clears the warning. After 330 more frames the bar
            // is at most 0.05 and gameBack and timeHint are reset.
            run.Run("tap ComeBack");
            Assert.True(run.Get("point_Back").activeSelf);
            Activity.PayNextOrder();
            run.Run("tap ComeBack");
            Assert.False(run.Get("point_Back").activeSelf);
            Assert.True(run.Get("timeFull").activeSelf);
            Assert.False(run.Get("timeWarn").activeSelf);
            run.Run("frames 330");
            Assert.True(time.localScale.x <= 0.05f);
            Assert.False(time.GetComponent<timeUi>().gameBack);
            Assert.Equal(0, time.GetComponent<timeUi>().timeHint);
        }
    }

    [Fact]
    public void J25_TheDiamondEndsTheLevelAndSavesProgressAndStars()
    {
        using (var run = GameRun.Level(1, 3, ("guanka", 2)))
        {
            run.Stars(1, 2, 2);
            run.Play();
            // With dan set to 3, the diamond stops time at once, advances guanka from 2 to 3 and
            // adds a 3 after the two seeded star entries.
            run.Get("role").GetComponent<Gold_Scrip>().dan = 3;
            run.Touch(run.Get("zuanshi(Clone)"));
            Assert.Equal(0, Time.timeScale);
            Assert.Equal("3", run.Save("guanka"));
            Assert.Equal(new[] { "0", "2", "2", "3" }, ToolXML.ReadXing("1"));
            run.Run("frames 110");
            Assert.True(run.Get("jiesuan").activeSelf);
            Assert.Equal("j_5", run.Get("jieguo").GetComponent<tk2dSprite>().spriteName);
        }
        // Replaying level 1 with guanka 2 leaves guanka unchanged, and its 3 stars replace the
        // first seeded 2 instead of being appended.
        using (var run = GameRun.Level(1, 1, ("guanka", 2)))
        {
            run.Stars(1, 2, 2);
            run.Play();
            run.Get("role").GetComponent<Gold_Scrip>().dan = 3;
            run.Touch(run.Get("zuanshi(Clone)"));
            Assert.Equal("2", run.Save("guanka"));
            Assert.Equal(new[] { "", "3", "2" }, ToolXML.ReadXing("1"));
        }
    }

    [Fact]
    public void J26_TheTutorialStepsAndTheItemHints()
    {
        using (var run = GameRun.Level(1, 1))
        {
            run.Play();
            // Level 1 runs the tutorial: two frames after Play, newPlay shows step new2 with the
            // first arrow lit, and it moves to new3 within 370 frames.
            run.Run("frames 2");
            Assert.True(run.Get("newPlay").activeSelf);
            Assert.Equal("new2", run.Get("playpoint2").GetComponent<tk2dSprite>().spriteName);
            Assert.True(((GameObject)run.Get("beijing").GetComponent<PrefabBrick>().huojuArray[0]).activeSelf);
            run.Run("frames 370");
            Assert.Equal("new3", run.Get("playpoint").GetComponent<tk2dSprite>().spriteName);
            // The first climb through tiaoban1 to tiaoban12 stops when NewOver reaches 3, which
            // also brings baoshi0 to z=-170. The second climb, to the diamond, stops when the
            // level end freezes time.
            var path = Enumerable.Range(1, 12).Select(i => run.Get("tiaoban" + i).transform).ToArray();
            run.Climb(path, path[11], () => run.Role.NewOver == 3);
            Assert.Equal(3, run.Role.NewOver);
            run.Run("frames 1");
            Assert.Equal(-170, run.Get("baoshi0").transform.localPosition.z);
            run.Climb(path, run.Get("zuanshi(Clone)").transform, () => Time.timeScale == 0);
            Assert.Equal(0, run.Role.NewOver);
            run.Run("frames 110");
            Assert.True(run.Get("jiesuan").activeSelf);
            Assert.DoesNotContain("Exception", run.Output);
        }
        using (var run = GameRun.Level(1, 2))
        {
            run.Play();
            run.Run("frames 2");
            // Level 2 shows skipButt and the daoju1 hint; using daoju-1 there leaves huoju at 2,
            // and skip closes newPlay and sets NewOver to 0.
            Assert.True(run.Get("skipButt").activeSelf);
            Assert.Equal("daoju1", run.Get("playpoint").GetComponent<tk2dSprite>().spriteName);
            run.Run("tap daoju-1", "frames 1");
            Assert.Equal("2", run.Save("huoju"));
            run.Run("tap skip", "frames 1");
            Assert.False(run.Get("newPlay").activeSelf);
            Assert.Equal(0, run.Role.NewOver);
        }
    }

    [Fact]
    public void J27_InLevelUpgradesApplyAtOnce()
    {
        using (var run = GameRun.Level(1, 3))
        {
            run.Play();
            float jump = run.Role.upSpeed;
            // Buying the hudun and minjie upgrades mid-level leaves 60 gold and takes effect at
            // once: hudunTime becomes 2 and upSpeed rises by 1/3. With 10 gold, xingyun shows
            // lackGold.
            run.Run("tap shop/hudun/price", "frames 1", "tap shop/minjie/price", "frames 1");
            Assert.Equal("60", run.Save("jinbi"));
            Assert.Equal(2, run.Get("role").GetComponent<Gold_Scrip>().hudunTime);
            Assert.Equal(jump + 1f / 3, run.Role.upSpeed, 3);
            Assert.Equal("50", run.Get("gold_1").GetComponent<tk2dTextMesh>().text);
            run.Set("jinbi", 10);
            run.Run("tap shop/xingyun/price", "frames 1");
            Assert.True(run.Get("lackGold").activeSelf);
        }
    }

    [Fact]
    public void J28_NextLevelLoadsTheFollowingLevelOrAsksToUnlock()
    {
        using (var run = GameRun.Level(1, 2))
        {
            run.Play();
            // Skip clears the tutorial so the diamond ends level 2. next then stores xuanguan 3,
            // and by 85 frames Loading/t1 has left (0, 40, 0); SuperAge loads within 160 more.
            run.Run("tap skip");
            run.Touch(run.Get("zuanshi(Clone)"), 110);
            run.Run("tap next", "frames 85");
            Assert.Equal("3", run.Save("xuanguan"));
            Assert.NotEqual(new Vector3(0, 40, 0), run.Get("Loading/t1").transform.localPosition);
            Assert.Contains("scene SuperAge", run.Run("frames 160"));
        }
        // With fufei1=0, next after level 4 asks to activate. An unpaid Activate keeps fufei1 at
        // 0; a paid one sets it to 1, stores xuanguan 5 and loads SuperAge.
        using (var run = GameRun.Level(1, 4, ("fufei1", 0)))
        {
            run.Play();
            run.Touch(run.Get("zuanshi(Clone)"), 110);
            run.Run("tap next", "frames 85");
            Assert.True(run.Get("activate").activeSelf);
            run.Run("tap Activate");
            Assert.Equal("0", run.Save("fufei1"));
            Activity.PayNextOrder();
            Assert.Contains("scene SuperAge", run.Run("tap Activate", "frames 1"));
            Assert.Equal("1", run.Save("fufei1"));
            Assert.Equal("5", run.Save("xuanguan"));
        }
    }
}
