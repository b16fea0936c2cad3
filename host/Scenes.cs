// The host's scene tables: engine scenes are not written, so for each scene the code loads the host
// builds just the objects the scripts look up or hold, with placeholder sprites.
//
// A table has one object a line: its path (parents are made as needed), then any of
//   off            the object starts inactive        @x,y,z   local position     *x,y,z or *s  local scale
//   #w,h           a renderer with that sprite size   sp:NAME  tk2dSprite         sl:NAME       tk2dSlicedSprite
//   t:TEXT         tk2dTextMesh                  tag:TAG  the tag            +Type         a component (script or engine part)
//   b or b:Method  a button (tk2dUIItem) that sends Method, or the object's own name, to the script that has it
//   i              a button with no message           prefab   the root is a prefab asset for Resources.Load
//   on:NAME        a button that shows the object NAME ^x,y,z   local rotation     hid           the renderer starts hidden
//   =field:VALUE   the last added script's field is wired to the object VALUE, or set to the number VALUE
// A ~ in a name or text is a space.
// Public GameObject/Transform fields left empty are wired to the scene's object of the same name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Keyed by the scene name that Build receives. The helper calls inside the entries run once,
    /// when the class is first used, so every later Build reuses the same strings. A line joined in
    /// from a helper is treated exactly like a written line.
    /// </summary>
    static readonly Dictionary<string, string> tables = new Dictionary<string, string>
    {
        // Prefab assets, built once at the start.
        { "prefabs", @"
xiaoguan prefab sp:xiao1-1 #30,30 i +BoxCollider
xiaoguan/lock @0,0,-1 #30,30 +BoxCollider
xiaoguan/text t:1
xiaoguan/xing1 @-10,-10,0.1
xiaoguan/xing2 @0,-10,0.1
xiaoguan/xing3 @10,-10,0.1
lieban prefab sp:lieban
fanban1 prefab sp:fanban1
fanban2 prefab sp:fanban2
duanmu prefab sp:duanmu
tiaoban prefab sp:tiaotai1 #160,30
arrow prefab sp:arrow #40,40 tag:arrow +BoxCollider +ArrowEff
dan prefab sp:dan #50,50 tag:dan +BoxCollider +tk2dSpriteAnimator
dan/light sp:light
dan/light/shine sp:shine
jinbi prefab sp:jinbi #50,50 tag:coin +BoxCollider +tk2dSpriteAnimator
baoshi prefab sp:caizhi-1 #10,10
zuanshi prefab sp:zuanshi #80,80 tag:zuanshi +BoxCollider +tk2dSpriteAnimator
zuanshi/ray sp:ray +GoldRay
du prefab sp:du #50,50 tag:du +BoxCollider
citie prefab sp:citie #50,50 tag:citie +BoxCollider +tk2dSpriteAnimator
san prefab sp:san #50,50 tag:san +BoxCollider
qiqiu prefab sp:qiqiu #50,50 tag:qiu +BoxCollider
dunpai prefab sp:dunpai #50,50 tag:dunpai +BoxCollider
star3 prefab sp:star3 #10,10
kulou prefab sp:kulou
aijiBG1 prefab sp:aijiBG1
aijiBG2 prefab sp:aijiBG2
gubaoBG prefab sp:gubaoBG
jinglBG prefab sp:jinglBG
piaoyi prefab sp:piaoyi #160,30 tag:piaoyi
piaoyi/yan +tk2dSpriteAnimator
piaoban prefab sp:piaoban #160,30
piaoban/lun sp:lun
jianban1 prefab sp:jianban #160,30
jianban1/ci sp:jianban_1 #160,20 @0,25,0 tag:jianci +BoxCollider
jianban2 prefab sp:jianban #160,30
jianban2/ci sp:jianban_1 #160,20 @0,25,0 tag:jianci +BoxCollider
tanban prefab sp:tanban #160,30 tag:tanban
tanban/tanban-1 sp:tanhuang @1.5,20,1
youban prefab sp:youban #300,30
youban/tanban-1 sp:youban-1
dianliu prefab sp:dianliu #100,100 +dianliuOn
dianliu/target off sp:dian #100,100 tag:dian +BoxCollider
chuansong prefab sp:chuansong #160,30 tag:chuansong
chuansong/men sp:men
yunduo prefab sp:yun-1 #160,30 tag:yunduo +yunMove
yunduo/child1 sp:yun-2
yunduo/child2 sp:yun-3
hide prefab sp:hide-1 #160,30 tag:hide
hide/mark sp:hide-3
xianjing prefab sp:xianjing #160,30 tag:xianjing +XianJingTouch
xianjing/board sp:xianjing-1
xianjing/ci off sp:ci #40,60 tag:jianci +BoxCollider
tempStar prefab sp:star1 #40,40 tag:star +BoxCollider +tk2dSpriteAnimator
xing prefab sp:bg1 +liuxing
" + TempStars() + @"" },
        { "boot", @"
GameSound +AudioSource
FontTransform +FontTransform" },
        { "index", @"
Main~Camera tag:MainCamera +Camera +Index1 +Demo
tk2dUIAudioManager +AudioSource +tk2dUIAudioManager
bg off
bg/ClearData b
bg/showHide b
soudOff @0,0,10
SoudCheck b
beginOnce b +faguang
beginOnce/faguang1
beginOnce/faguang2
tishi @-2,24,3
tishi/kaiqi b
tishi/showHide b
tishi2 off
tishi2/zhifuGold b
tishi2/showHide b
tishi3 off
tishi3/PayMoney b
tishi3/showHide b
shengcun sl:UI-4 +Shake =dirSpeed:1
stars +StarSlide
stars/star1 tag:xing +tk2dSpriteAnimator
stars/star2 tag:xing +tk2dSpriteAnimator
showFlase b
shop sl:UI-3 b +suofang
shop/xing @30,0,0
shopPint off
shopPint/close b
quit off
quit/Quit b
quit/showHide b
" + Recharge("off") + @"
black off
Loading off +LoadingEff =rodSpeed:100
Loading/t1 @0,40,0
Loading/t2
pop off @0,0,-4
ShowShare b +xuanzhuan
ShowShare/guang @30,0,0
sharePint off
sharePint/share b
sharePint/userFalse b
shareOk off
shareOk/userFalse b
suofang b" },
        { "daguanaka", @"
Main~Camera tag:MainCamera +Camera
tk2dUIAudioManager +AudioSource +tk2dUIAudioManager
GameObject +AutoScene
arrow +shopScript
arrow2
UI
UI/daguan1 i
UI/daguan2 i
UI/daguan3 i
UI/daguan4 i
UI/zhezhao2
UI/zhezhao3
UI/zhezhao4
UI/num1/TextMesh t:0
UI/num2 off
UI/num2/TextMesh t:0
UI/num3 off
UI/num3/TextMesh t:0
UI/xiaoguan @200,200,0 +selectIndex
UI/backDaguan b
pages @0,-100,0
pages/page1 sp:page
pages/page2 sp:page @20,0,0
pages/page3 sp:page @40,0,0
g @0,0,10
g/picture sp:g1-2
timeCube
Loading off +LoadingEff =rodSpeed:100
Loading/t1 @0,40,0
Loading/t2
backIndex b
selectUI b
selectGuan b
Tishi b
LookStar b
libaoUI +LibaoEff
libaoUI/openlibao b
tishi off
tishi/Tishihide b
poin off
poin/PayPass b
poin/PointDown b
poin1 off
poin2 off
newMap off
newMap/PointDown b
libao off
libao/getlibao b
libao/PointDown b
lookover off
lookover/LookOver b
black off
" + Recharge("off") + @"
pop off" },
        { "SuperAge", @"
GameObject +AutoScene
bg +BgMove
beijing +PrefabBrick
tiaobans
tiaobans/dimian1 sp:diban1 #320,40 @160,40,5
tiaobans/dimian2 sp:diban1 #320,40 @480,40,5
tiaobans/dimian3 sp:diban1 #320,40 @800,40,5
tiaobans/dimian4 sp:diban1 #320,40 @1120,40,5
tiaobans/dimian5 sp:diban1 #320,40 @1440,40,5
tiaobans/dimian6 sp:diban1 #320,40 @1760,40,5
tiaobans/dimian7 sp:diban1 #320,40 @2080,40,5
tiaobans/dimian8 sp:diban1 #320,40 @2400,40,5
baoshis
jinbis
test
zuanshi
Camera tag:MainCamera @320,-100,-10 +Camera +AudioSource +ObjectLocked =target:role
role sp:role #80,100 @300,300,1 +BoxCollider +tk2dSpriteAnimator +Control +Gold_Scrip =target:role
" + RoleParts + @"
yanwu +tk2dSpriteAnimator
rightDir
Camera/compass sp:compass #40,40 @0,400,10 hid +Compass
time *0,1,1 +timeUi
timeWarn off
Time
quan
randPoint sp:poin-1
readys off sp:ready_1 +BasicStartEff
bag +BoxCollider
zanting +BoxCollider
daoju-1 sp:huoju b:method_huoju
daoju-1/count t:X2
daoju-2 sp:huoyan b:method_huoyan
daoju-2/count t:X2
daoju-3 sp:yao b:method_yao
daoju-3/count t:X2
daoju-4 sp:TimeBiao b:method_time
daoju-4/count t:X2
newPlay off
newPlay/playpoint sp:new1
blk off
daojuJin off
skipButt off
skipButt/skip b
new2 off
new4 off +piaofu
new5 off @1300,700,0
point_Back off
point_Back/ComeBack b
daojuPay off
daojuPay/addDaoju b
daojuPay/quitPay b
black off
timeFull off +tk2dSpriteAnimator
ZPlane +objFollow
jiesuan off
jiesuan/prefect @0,-400,0 +PrefectEff
jiesuan/piece +moveFreeRota =chenx:2 =jianx:1 =cheny:2 =jiany:1
jiesuan/jieguo sp:j_1
jiesuan/next on:zhuanchang
shoushang off sp:addTime
shop @0,0,100 +Brush
" + Upgrades("shop") + @"
pop off sp:pop2
" + BuyPopups + @"
" + Recharge("off") + @"
zhuanchang ^90,0,0 +TranslatEffect
zhuanchang/leg1
zhuanchang/leg2
zhuanchang/leg3
zhuanchang/leg4
zhuanchang/leg5
activate off
activate/Activate b
activate/Cancel b
Loading off +LoadingEff =rodSpeed:100
Loading/t1 @0,40,0
Loading/t2
g @0,0,10
g/picture sp:g1-2
timeCube" },
        { "shengcun", @"
GameObject
tk2dUIAudioManager +AudioSource +tk2dUIAudioManager
bgGrounds
bgGrounds/bgGround
bgGrounds/bgGround/bg sp:bg @0,0,20
bg3
bg3/bgz sp:bg3-1 @0,1000,30 +BgMove
liuxing1
tiaobans
tiaobans/ban1 sp:tiaoban #160,30 @0,-150,0
tiaobans/ban2 sp:tiaoban #160,30 @200,600,0
stars
daojus
AIs
rightDir
role sp:role #80,100 @0,0,-1 +BoxCollider +tk2dSpriteAnimator +Control1
" + RoleParts + @"
Camera tag:MainCamera @0,0,-80 +Camera +ShengCunCameraLocked =target:role
starCount t:0
startEff sp:ready_1 +StartEff
hint sp:alive-point0 +TxtEff
ready off
buttons +ShengCunButtonEvent
again b @0,0,-50
backIndex b @0,0,-50
begin b @0,0,-50
tishi1 off @0,0,-50
tishi1/shi b
tishi1/fou b
stop off @0,0,-50
stop/begin b
black off
jiesuan off @0,0,-50
jiesuan/text1 t:0
jiesuan/text2 t:0
jiesuan/backIndex b
" + Recharge("off @0,0,-50") },
        { "UI_shop", @"
Main~Camera tag:MainCamera +Camera
tk2dUIAudioManager +AudioSource +tk2dUIAudioManager
shop +jiNeng +buttonEvent
userGold t:0
moveDiv
" + Upgrades("moveDiv") + @"
moveDiv/huojuDown b
moveDiv/shijianDown b
moveDiv/huoyanDown b
moveDiv/daliwanDown b
moveDiv/huojuText t:0
moveDiv/shijianText t:0
moveDiv/huoyanText t:0
moveDiv/daliwanText t:0
moveDiv/gold_6 t:68
moveDiv/gold_7 t:88
moveDiv/gold_8 t:78
moveDiv/gold_9 t:98
Right b
Left b
showPage b
ShowShare b
backIndex b
" + Recharge("@0,-10,10") + @"
chongzhi/hide b
" + BuyPopups + @"
sharePint off
sharePint/userFalse b
shareOk off
black off
pop off sp:pop2" },
    };

    /// <summary>The five upgrades under PARENT: a price button (its Down method), the one-key button and the level marks.</summary>
    static string Upgrades(string parent)
    {
        string[] names = { "hudun", "citie", "xingyun", "shalou", "minjie" };
        var lines = new List<string>();
        // Upgrade i sits 100 lower than the one before. For parent "shop" and i = 0 the lines are
        // shop/hudun @0,0,0, then shop/hudun/price b:hudunDown +BoxCollider, then
        // shop/hudun/onekey1, then the marks hudun1..hudun5 at x = 20..100, then shop/gold_1 t:30.
        // The prices 30, 30, 42, 51, 60 go with the names in order.
        for (int i = 0; i < 5; i++)
        {
            string u = parent + "/" + names[i];
            lines.Add(u + " @0," + (-100 * i) + ",0");
            lines.Add(u + "/price b:" + names[i] + "Down +BoxCollider");
            lines.Add(u + "/onekey" + (i + 1) + " i +BoxCollider");
            for (int n = 1; n <= 5; n++) lines.Add(u + "/" + names[i] + n + " @" + (20 * n) + ",0,0");
            lines.Add(parent + "/gold_" + (i + 1) + " t:" + new[] { 30, 30, 42, 51, 60 }[i]);
        }
        return string.Join("\n", lines);
    }

    /// <summary>The role's item marks (umbrella, pill, poison, balloon, fire, shield), the same in a level and in survival.</summary>
    const string RoleParts = "role/san off +AudioSource\nrole/yao off\nrole/du off\nrole/qiu off\nrole/huoyan off\nrole/userdun off +hudunEffect =rodSpeed:90 =zoomSpeed:1";

    /// <summary>The popups of buying upgrades: lack of gold, and the one-key upgrade.</summary>
    const string BuyPopups = "lackGold off\nlackGold/userTrue b\nlackGold/userFalse b\nonkeyUp off\nonkeyUp/OneKeyUp b\nonkeyUp/userFalse b";

    /// <summary>The recharge popup: its four amounts and Submit.</summary>
    static string Recharge(string place)
    {
        // Any options in place follow "chongzhi" after a space, so "off @0,0,-50" both hides it
        // and places it. The four amount buttons cz1..cz4 are "i" buttons, so they send no
        // message; only Submit does.
        return "chongzhi " + place + string.Concat(Enumerable.Range(1, 4).Select(i => "\nchongzhi/cz" + i + " i @0,0,1")) + "\nchongzhi/Submit b";
    }

    /// <summary>
    /// The survival's temporary platforms tempStar0..16: rows of stars 90 apart over Control1's tempWide[i] x
    /// tempHight[i], from the prefab's origin up, centred 90 right of it (Control1 puts the origin 90 left of
    /// the centre of the space a formation takes).
    /// </summary>
    static string TempStars()
    {
        // The instance exists only so the field initializers of the private tempHight and tempWide
        // arrays can be read. If either field name is absent, GetField returns null and GetValue
        // throws while the class is being set up.
        var sizes = new Control1();
        Func<string, float[]> size = name => (float[])typeof(Control1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sizes);
        float[] high = size("tempHight"), wide = size("tempWide");
        var lines = new List<string>();
        // There are 17 platforms, so both arrays need at least 17 entries.
        for (int i = 0; i < 17; i++)
        {
            lines.Add("tempStar" + i + " prefab");
            int n = 0;
            // Both ends of a row are included. If tempWide[i] = 180 and tempHight[i] = 90, x runs
            // 0, 90, 180 and y runs 0, 90, giving star0..star5. A width such as 135 starts x at
            // 22.5, which is why x is written with the invariant culture, so Floats can read it
            // back.
            for (float y = 0; y <= high[i]; y += 90)
                for (float x = 90 - wide[i] / 2; x <= 90 + wide[i] / 2; x += 90)
                    lines.Add("tempStar" + i + "/star" + n++ + " sp:star1 #40,40 @" + x.ToString(CultureInfo.InvariantCulture) + "," + y + ",0 tag:star +BoxCollider +tk2dSpriteAnimator");
        }
        return string.Join("\n", lines);
    }

    /// <summary>
    /// Engine.SceneBuilder points here, so scene loads arrive here as well as Boot. A scene with no
    /// table prints a line and builds nothing. Each call makes new objects and removes none.
    /// </summary>
    public static void Build(string scene)
    {
        string table;
        if (!tables.TryGetValue(scene, out table)) { Console.WriteLine("no table for scene " + scene); return; }
        Make(table);
    }

    /// <summary>
    /// A single value such as "*2" gives a one-element array; V and the scale entry rely on that.
    /// </summary>
    static float[] Floats(string s) { return s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray(); }

    /// <summary>Builds a table's objects, wires the fields and buttons, then wakes the scene.</summary>
    public static List<GameObject> Make(string table)
    {
        // Building happens in two phases. Every line is first turned into objects and components.
        // Only after that are fields, button targets and "on:" handlers resolved, so a line may
        // name an object that appears further down; for example, jiesuan/next on:zhuanchang comes
        // before zhuanchang.
        var made = new Dictionary<string, GameObject>();
        var buttons = new List<tk2dUIItem>();
        var wires = new List<KeyValuePair<Component, string[]>>();
        var prefabs = new List<GameObject>();
        var shows = new List<KeyValuePair<tk2dUIItem, string>>();
        foreach (string raw in table.Split('\n'))
        {
            string[] w = raw.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            // Node returns the existing object when the same path appears again, so a later line
            // adds to it instead of making a duplicate.
            GameObject go = Node(made, w[0]);
            // An "=" entry applies to the most recent "+" entry on the same line, because this
            // resets for every line. For example, jiesuan/piece +moveFreeRota =chenx:2 sets a
            // field on moveFreeRota. An "=" entry placed before any "+" has no component to set.
            Component last = null;
            foreach (string a in w.Skip(1))
            {
                // Entries are applied left to right. For this reason "hid" needs a Renderer
                // already on the object, such as one added by an earlier "#" entry, as in
                // Camera/compass.
                if (a == "off") go.SetActive(false);
                else if (a == "prefab") prefabs.Add(go);
                else if (a[0] == '@') go.transform.localPosition = V(Floats(a.Substring(1)));
                else if (a[0] == '*') { var f = Floats(a.Substring(1)); go.transform.localScale = f.Length == 1 ? Vector3.one * f[0] : V(f); }
                else if (a[0] == '^') go.transform.localEulerAngles = V(Floats(a.Substring(1)));
                else if (a[0] == '#') { var f = Floats(a.Substring(1)); Add<Renderer>(go).size = new Vector2(f[0], f[1]); }
                else if (a == "hid") go.GetComponent<Renderer>().enabled = false;
                else if (a.StartsWith("on:")) shows.Add(new KeyValuePair<tk2dUIItem, string>(Add<tk2dUIItem>(go), a.Substring(3)));

                else if (a.StartsWith("sp:")) Add<tk2dSprite>(go).spriteName = a.Substring(3);
                else if (a.StartsWith("sl:")) Add<tk2dSlicedSprite>(go).spriteName = a.Substring(3);
                else if (a.StartsWith("t:")) Add<tk2dTextMesh>(go).text = a.Substring(2).Replace('~', ' ');
                else if (a.StartsWith("tag:")) go.tag = a.Substring(4);
                else if (a == "i") Add<tk2dUIItem>(go);
                else if (a == "b" || a.StartsWith("b:"))
                {
                    var item = Add<tk2dUIItem>(go);
                    item.SendMessageOnClickMethodName = a == "b" ? go.name : a.Substring(2);
                    buttons.Add(item);
                }
                else if (a[0] == '+') { Type t = Engine.FindType(a.Substring(1)); last = go.GetComponent(t) ?? go.AddComponent(t); }
                else if (a[0] == '=') wires.Add(new KeyValuePair<Component, string[]>(last, a.Substring(1).Split(':')));
                else throw new ArgumentException("bad table entry " + a + " in " + raw);
            }
        }
        var all = made.Values.ToList();
        // The explicit "=" values are set first, so the automatic pass below finds those fields
        // already filled and leaves them alone.
        foreach (var pair in wires) SetField(pair.Key, pair.Value[0], pair.Value[1], all);
        // Every public GameObject or Transform field still empty on any script of this table is
        // given the object that has the field's name. For example, timeUi.timeWarn receives the
        // SuperAge object timeWarn. Private fields are filled only through "=" entries.
        foreach (var go in all)
            foreach (var b in go.GetComponents<MonoBehaviour>())
                foreach (var f in b.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    if ((f.FieldType == typeof(GameObject) || f.FieldType == typeof(Transform)) && f.GetValue(b) == null)
                    {
                        var target = Lookup(all, f.Name);
                        if (target) SetField(b, f.Name, f.Name, all);
                    }
        foreach (var item in buttons)
        {
            // The target is the first object, searching this table first and then the rest of the
            // scene, with a script that declares a method of that name, public or not. If two
            // scripts have the method, the earlier object wins. When none is found, the button
            // keeps no target and a line is printed.
            string method = item.SendMessageOnClickMethodName;
            item.sendMessageTarget = all.Concat(Engine.SceneObjects()).FirstOrDefault(g => g.GetComponents<MonoBehaviour>().Any(b =>
                b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null));
            if (!item.sendMessageTarget) Console.WriteLine("table: no script has " + method);
        }
        foreach (var pair in shows)
        {
            // The target is resolved once, here, and the handler only switches it on; the button
            // itself never hides anything.
            GameObject target = Lookup(all, pair.Value);
            pair.Key.OnClickUIItem += clicked => target.SetActive(true);
        }
        // Only roots marked "prefab" are registered, under their object name. They are still part
        // of the scene objects this method returns.
        foreach (var p in prefabs) Resources.Register(p.name, p);
        return all;
    }

    /// <summary>
    /// With two values, z is 0.
    /// </summary>
    static Vector3 V(float[] f) { return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
    /// <summary>
    /// This reuse is what lets "#", "sp:", "hid" and "+" on one object share a single component of
    /// each type.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

    static GameObject Lookup(List<GameObject> all, string name)
    {
        // This table is searched before the rest of the scene, so a name also used by an earlier
        // build, such as arrow in both prefabs and daguanaka, resolves to this table's object.
        // When nothing matches, the result is null.
        return all.FirstOrDefault(g => g.name == name) ?? Engine.SceneObjects().FirstOrDefault(g => g.name == name);
    }

    static void SetField(Component c, string field, string value, List<GameObject> all)
    {
        // The field may be private, but it must exist on the component's type. GameObject and
        // Transform fields take an object name; any other field converts the text with the
        // invariant culture, so "100" works for both an int and a float field.
        var f = c.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (f.FieldType == typeof(GameObject)) f.SetValue(c, Lookup(all, value));
        else if (f.FieldType == typeof(Transform)) f.SetValue(c, Lookup(all, value).transform);
        else f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
    }

    static GameObject Node(Dictionary<string, GameObject> made, string path)
    {
        GameObject go;
        // Objects are remembered by their full path as written, with "~" intact. The object's
        // name, however, is only the last segment with "~" turned into a space, so Main~Camera is
        // named "Main Camera".
        if (made.TryGetValue(path, out go)) return go;
        int cut = path.LastIndexOf('/');
        go = new GameObject(path.Substring(cut + 1).Replace('~', ' '));
        // Root paths have no "/", so cut is -1 and the object gets no parent. Missing parents are
        // made first, recursively.
        if (cut > 0)
        {
            go.transform.parent = Node(made, path.Substring(0, cut)).transform;
            // Setting transform.parent keeps the world position, so the local values are reset
            // afterwards. Without this, a child would carry an offset from a parent that had
            // already been moved with "@".
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }
        return made[path] = go;
    }
}
