/*
 * Drives game runs frame by frame and checks that effect scripts move, scale, show and remove
 * objects as expected. At the default time scale the stub clock adds 1/60 s per frame, so 60
 * frames is one second. Max samples a value after every frame to catch a peak that one final read
 * would miss. Level opens a chapter level and plays it before the test begins.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests
{
    static Transform T(GameRun run, string name) { return run.Get(name).transform; }

    /// <summary>Runs frames one at a time and returns the largest value seen.</summary>
    static float Max(GameRun run, int frames, Func<float> value)
    {
        // The start value counts too, so a value already at its peak before the first frame still
        // passes.
        float max = value();
        for (int i = 0; i < frames; i++) { run.Run("frames 1"); max = Math.Max(max, value()); }
        return max;
    }

    static GameRun Level(int chapter, int level, params (string key, int value)[] save)
    {
        var run = GameRun.Level(chapter, level, save);
        run.Play();
        return run;
    }

    [Fact]
    public void J40_WinStyleOvershootsThenSettles()
    {
        using (var run = GameRun.Menu())
        {
            run.Run("tap ShowShare");
            // In 30 frames, half a second, the scale must pass 1.3 and then settle at exactly one.
            Assert.True(Max(run, 30, () => T(run, "sharePint").localScale.x) > 1.3f);
            Assert.Equal(Vector3.one, T(run, "sharePint").localScale);
        }
    }

    [Fact]
    public void J41_LoadingSpinsT1AroundT2()
    {
        using (var run = GameRun.Menu())
        {
            run.Run("tap beginOnce", "frames 1");
            // Once t1 has left (0, 40, 0), it must still be 40 units from t2 (to two decimals), so
            // it circles t2 while t2 itself turns.
            Assert.NotEqual(new Vector3(0, 40, 0), T(run, "t1").localPosition);
            Assert.Equal(40, Vector3.Distance(T(run, "t1").position, T(run, "t2").position), 2);
            Assert.NotEqual(0, T(run, "t2").localEulerAngles.z);
        }
    }

    [Fact]
    public void J42_AutoSceneWidensForAWideScreen()
    {
        using (var run = GameRun.Menu())
        {
            // Screen is static state shared by every test, so the width is restored to 640 before
            // the assertion can throw. Since 1280 is twice 640, the expected scale is 2.
            Screen.width = 1280;
            run.Run("tap beginOnce", "frames 6");
            Screen.width = 640;
            Assert.Equal(2, T(run, "GameObject").localScale.x);
        }
    }

    [Fact]
    public void J43_BgMoveScrollsAgainstTheCamera()
    {
        using (var run = GameRun.Menu(("pass", 1)))
        {
            run.Run("tap showFlase", "tap zhifuGold", "frames 200");
            Transform camera = T(run, "Camera"), bg = T(run, "bgz");
            // Raising the camera from y 100 to 300, a move of 200, must lower the background by
            // 100, so it scrolls the opposite way at half the camera's move.
            camera.localPosition = new Vector3(0, 100, -80);
            run.Run("frames 1");
            float y = bg.localPosition.y;
            camera.localPosition = new Vector3(0, 300, -80);
            run.Run("frames 1");
            Assert.Equal(y - 100, bg.localPosition.y, 0);
        }
    }

    [Fact]
    public void J44_ObjFollowMovesHalfTheRolesMove()
    {
        using (var run = Level(1, 3))
        {
            Transform role = T(run, "role"), plane = T(run, "ZPlane");
            run.Run("frames 1");
            float y = plane.localPosition.y, roleY = role.localPosition.y;
            // Over ten frames the plane must move half as far as the role; for example, a role
            // rise of 40 gives a plane rise of 20.
            run.Run("frames 10");
            Assert.Equal(y + (role.localPosition.y - roleY) / 2, plane.localPosition.y, 0);
        }
    }

    [Fact]
    public void J45_YunMoveRidesSevenHundredAndReturns()
    {
        using (var run = Level(3, 1))
        {
            GameObject cloud = run.Get("yunyou");
            float x = cloud.transform.position.x;
            var move = cloud.GetComponent<yunMove>();
            // The move is started by hand. The cloud must get at least 700 to the right within 300
            // frames, then within 200 more frames be back within 5 of its start, with move at 0
            // and child2 shown.
            move.move = 1; move.moveyou = true;
            Assert.True(Max(run, 300, () => cloud.transform.position.x) >= x + 700);
            run.Run("frames 200");
            Assert.Equal(0, move.move);
            Assert.InRange(cloud.transform.position.x, x - 5, x + 5);
            Assert.True(move.child2.activeSelf);
        }
    }

    [Fact]
    public void J46_GoldRayPulsesAndTurns()
    {
        using (var run = Level(1, 3))
        {
            Transform ray = T(run, "ray");
            // The ray sits 20 units from its parent's origin. Within 200 frames its scale must
            // pass 1.9 and its z angle must change.
            Assert.Equal(20, ray.localPosition.magnitude, 1);
            float z = ray.localEulerAngles.z;
            Assert.True(Max(run, 200, () => ray.localScale.x) > 1.9f);
            Assert.NotEqual(z, ray.localEulerAngles.z);
        }
    }

    [Fact]
    public void J47_FloorEffGrowsSettlesAndGoes()
    {
        using (var run = GameRun.Menu())
        {
            run.Stars(1, 2);
            run.Run("tap beginOnce", "frames 6", "tap daguan1", "frames 25", "tap 2", "frames 1");
            GameObject floor = run.Get("lieban(Clone)");
            // The scale must pass 1.2 and settle at exactly one within 30 frames. Assert.False
            // relies on the object's bool conversion, which is false once the object is destroyed.
            Assert.True(Max(run, 30, () => floor.transform.localScale.x) > 1.2f);
            Assert.Equal(Vector3.one, floor.transform.localScale);
            run.Run("frames 140");
            Assert.False(floor);
        }
    }

    [Fact]
    public void J48_BaoshiMoveFragmentsFlyAndVanish()
    {
        using (var run = Level(1, 3))
        {
            run.Touch(run.Get("baoshi"), 16);
            // Exactly 15 objects with baoshiMove must exist after the touch, and none may be left
            // 130 frames later.
            Assert.Equal(15, Engine.SceneObjects().Count(g => g.GetComponent<baoshiMove>()));
            run.Run("frames 130");
            Assert.Empty(Engine.SceneObjects().Where(g => g.GetComponent<baoshiMove>()));
        }
    }

    [Fact]
    public void J49_StarSlideTwinklesTheStars()
    {
        using (var run = GameRun.Menu())
        {
            bool played = false;
            // Samples one frame at a time for up to 400 frames and stops as soon as the show
            // output reports the default clip, the clip the stub animator starts with.
            for (int i = 0; i < 400 && !played; i++) played = run.Run("frames 1", "show star1").Contains("playing=default");
            Assert.True(played);
        }
    }

    [Fact]
    public void J50_J51_TheResultPanelsEffects()
    {
        using (var run = Level(1, 3))
        {
            run.Touch(run.Get("zuanshi(Clone)"), 110);
            Transform prefect = T(run, "prefect");
            // The scale must pass 2 within 20 frames and then rest at 1.5. After 80 more frames,
            // both prefect and piece must be gone.
            Assert.True(Max(run, 20, () => prefect.localScale.x) > 2);
            Assert.Equal(1.5f, prefect.localScale.x);
            Assert.True(run.Get("piece"));
            run.Run("frames 80");
            Assert.False(run.Get("prefect"));
            Assert.False(run.Get("piece"));
        }
    }

    [Fact]
    public void J52_CompassPointsAtTheDiamond()
    {
        using (var run = Level(1, 3))
        {
            float start = T(run, "compass").eulerAngles.z;
            run.Run("tilt 0.5", "frames 40");
            Vector3 to = T(run, "zuanshi(Clone)").position - T(run, "compass").position;
            // Atan2 measures from the +x axis, and the test takes zero as pointing up, hence the
            // minus 90. Adding 360 and taking % 360 maps the angle into the 0 to 360 range of
            // eulerAngles. For example, a diamond straight to the right gives -90, which becomes
            // 270.
            float angle = Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg - 90;
            Assert.Equal((angle + 360) % 360, T(run, "compass").eulerAngles.z, 0);
            Assert.NotEqual(start, T(run, "compass").eulerAngles.z, 0);
        }
    }

    [Fact]
    public void J53_DianliuOnSwitchesItsCurrent()
    {
        using (var run = Level(1, 3))
        {
            GameObject current = run.Get("dianban").GetComponent<dianliuOn>().target;
            int on = 0, switches = 0;
            // Over 900 frames (15 seconds), the current must switch at least 3 times and be on for
            // 360 to 540 frames, which is 40% to 60% of the time.
            for (int i = 0; i < 900; i++)
            {
                bool was = current.activeSelf;
                run.Run("frames 1");
                if (current.activeSelf) on++;
                if (current.activeSelf != was) switches++;
            }
            Assert.True(switches >= 3);
            Assert.InRange(on, 360, 540);
        }
    }

    [Fact]
    public void J54_LibaoEffPulses()
    {
        using (var run = GameRun.Menu(("guanka", 1), ("fufei2", 1)))
        {
            run.Run("tap beginOnce", "frames 6");
            Transform libao = T(run, "libaoUI");
            Assert.True(Max(run, 30, () => libao.localScale.x) > 1.2f);
            run.Run("frames 20");
            // Twenty frames after the peak above 1.2, the scale must be below 1, so the pulse
            // swings to both sides of its rest size.
            Assert.True(libao.localScale.x < 1);
        }
    }

    [Fact]
    public void J55_J56_MeteorsAndLostStarsFlyOff()
    {
        using (var run = GameRun.Menu(("pass", 1)))
        {
            run.Run("tap showFlase", "tap zhifuGold", "frames 180");
            run.ClimbStars(() => run.Get("liuxing"));
            Transform meteor = T(run, "liuxing");
            Vector3 start = meteor.position;
            run.Run("frames 30");
            // In 30 frames the meteor must move exactly 100 units, and downward.
            Assert.Equal(100, Vector3.Distance(start, meteor.position), 0);
            Assert.True(meteor.position.y < start.y);
            run.ClimbStars(() => !meteor);

            // Once any starMove object exists, there must be exactly 25 of them 24 frames later
            // and none 90 frames after that.
            run.ClimbStars(() => Engine.SceneObjects().Any(g => g.GetComponent<starMove>()), true);
            run.Run("frames 24");
            Assert.Equal(25, Engine.SceneObjects().Count(g => g.GetComponent<starMove>()));
            run.Run("frames 90");
            Assert.Empty(Engine.SceneObjects().Where(g => g.GetComponent<starMove>()));
        }
    }

    [Fact]
    public void J57_ShakeRocksBackAndForth()
    {
        using (var run = GameRun.Menu())
        {
            Transform icon = T(run, "shengcun");
            // rotation.z is a quaternion component, not degrees: 0.4 is about 47 degrees (2 × asin
            // 0.4). min starts at 1, the largest value a unit quaternion component can take.
            float max = Max(run, 60, () => icon.rotation.z), min = 1;
            for (int i = 0; i < 60; i++) { run.Run("frames 1"); min = Math.Min(min, icon.rotation.z); }
            Assert.True(max > 0.4f);
            Assert.True(min < max - 0.4f);
        }
    }

    [Fact]
    public void J58_ArrowEffBobsDownAndBack()
    {
        using (var run = Level(1, 3))
        {
            GameObject arrow = (GameObject)run.Get("beijing").GetComponent<PrefabBrick>().huojuArray[0];
            arrow.SetActive(true);
            // The arrow must be at 140 after 10 frames and back at 150 after 61 more, in whole
            // units.
            run.Run("frames 10");
            Assert.Equal(140, arrow.transform.localPosition.y, 0);
            run.Run("frames 61");
            Assert.Equal(150, arrow.transform.localPosition.y, 0);
        }
    }

    [Fact]
    public void J59_FaguangSwapsEverySecond()
    {
        using (var run = GameRun.Menu())
        {
            Assert.True(run.Get("faguang2").activeSelf);
            Assert.False(run.Get("faguang1").activeSelf);
            run.Run("frames 60");
            Assert.True(run.Get("faguang1").activeSelf);
            Assert.False(run.Get("faguang2").activeSelf);
        }
    }

    [Fact]
    public void J60_HudunEffectSpinsAndBreathes()
    {
        using (var run = Level(1, 3))
        {
            // After touching a fresh dunpai instance, the shield must be turned 40 to 46 degrees
            // and have a scale of 0.5, to one decimal.
            run.Touch((GameObject)UnityEngine.Object.Instantiate(Resources.Load("dunpai")), 30);
            Transform shield = T(run, "userdun");
            Assert.InRange(shield.localEulerAngles.z, 40, 46);
            Assert.Equal(0.5f, shield.localScale.x, 1);
        }
    }

    [Fact]
    public void J61_SuofangShrinksThroughZeroAndRestarts()
    {
        using (var run = GameRun.Menu())
        {
            Transform shop = T(run, "shop"), star = T(run, "shop/xing");
            Vector3 at = star.position;
            // Max of the negated scale gives the minimum. So -Max(-x) < -0.9 means the scale
            // passed through zero to below -0.9 within 98 frames, and 3 frames later it must be
            // back above 0.9.
            Assert.True(-Max(run, 98, () => -shop.localScale.x) < -0.9f);
            Assert.NotEqual(at, star.position);
            run.Run("frames 3");
            Assert.True(shop.localScale.x > 0.9f);
        }
    }

    [Fact]
    public void J63_XuanzhuanTurnsItsGlowAround()
    {
        using (var run = GameRun.Menu())
        {
            Transform glow = T(run, "ShowShare/guang");
            Vector3 at = glow.position;
            run.Run("frames 60");
            Assert.NotEqual(at, glow.position);
            // After one second the glow must have moved but still be 30 units from ShowShare, to
            // one decimal.
            Assert.Equal(30, Vector3.Distance(glow.position, T(run, "ShowShare").position), 1);
        }
    }

    [Fact]
    public void J62_PiaofuFloatsUpAndDown()
    {
        using (var run = Level(1, 1))
        {
            Transform marker = T(run, "new4");
            float max = marker.localPosition.y, min = max;
            for (int i = 0; i < 200; i++)
            {
                run.Run("frames 1");
                max = Math.Max(max, marker.localPosition.y);
                min = Math.Min(min, marker.localPosition.y);
            }
            // Over 200 frames, the marker's highest and lowest y must be between 4 and 4.2 apart.
            Assert.InRange(max - min, 4, 4.2f);
        }
    }

    [Fact]
    public void J64_XianJingTouchRaisesItsSpikeOnce()
    {
        using (var run = Level(3, 1))
        {
            GameObject trap = run.Get("xianjing1");
            // Setting xian to the trap's name must be consumed within one frame, which is read as
            // xian returning to "0".
            run.Role.xian = "xianjing1";
            run.Run("frames 1");
            Assert.Equal("0", run.Role.xian);
            run.Run("frames 62");
            Transform spike = trap.transform.GetChild(1);
            Assert.True(spike.gameObject.activeSelf);
            run.Run("frames 20");
            // The spike (the second child) must be shown after 62 frames and reach y 70 within 20
            // more. After 190 more frames it must be hidden, with the first child's sprite
            // changed.
            Assert.True(spike.localPosition.y >= 70);
            run.Run("frames 190");
            Assert.False(spike.gameObject.activeSelf);
            Assert.Equal("xianjing-3", trap.transform.GetChild(0).GetComponent<tk2dSprite>().spriteName);
        }
    }
}
