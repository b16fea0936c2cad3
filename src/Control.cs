/*
 * Runs the player in a vertical bouncing-platform level. Start reads saved settings and item
 * counts through ToolXML and collects the landable floors. Each Update then moves the role
 * sideways from tilt or keys and up or down with its own per-frame speed and gravity, and a
 * landing sets off that floor type's behaviour and a new bounce. The item methods change the
 * shared speed fields, and daojuClear resets them, so effects never stack. Empty stock opens a
 * purchase or recharge dialog; AndroidTool.pay answers by calling backResult or resultOther by
 * name. The NewOver stage, advanced by coroutines, drives the tutorial pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>
/// The jump clips play on a tk2dSpriteAnimator on this same object. Its object name goes to
/// AndroidTool.pay, so the payment results come back to backResult and resultOther by method name.
/// </summary>
public class Control : MonoBehaviour
{
    public GameObject role;
    /// <summary>
    /// san, yao, du and qiu are effect objects shown while the matching item effect runs;
    /// daojuClear hides all of them plus huoyan.
    /// </summary>
    public GameObject san;
    public GameObject yao;
    public GameObject du;
    public GameObject qiu;
    /// <summary>
    /// Counts bounces made under the san effect; the effect ends on the fifth bounce.
    /// </summary>
    public int sanCount = 0;
    public int yaoCount = 0;
    public int duCount = 0;
    public GameObject newPlay;//新手玩法页
    public GameObject point_Back;//返回确认页
    public GameObject chongzhi;//道具价格不够充值
    /// <summary>
    /// Each chi flag marks one running item effect. Every method that sets one calls daojuClear
    /// first, so at most one of them is set.
    /// </summary>
    private bool chisan = false;
    private bool chiyao = false;
    private bool chidu = false;
    private bool chiqiu = false;
    private bool sanSound;
    public GameObject new2;
    public GameObject daojuPay;//道具付款页面
    public bool yunyou;
    public bool yunzuo;
    public GameObject ZPlane;
    public GameObject black;//黑色背景
    /// <summary>
    /// The floors the landing test scans. It starts as the tiaobans children minus the odd-numbered
    /// hide floors. Hide switches, the fanping/fanshu swap, broken floors and floor recovery add to
    /// it or remove from it.
    /// </summary>
    private ArrayList floors;//地板
    /// <summary>
    /// Broken lieban and duanmu floors, already deactivated. WaitRecover brings back one at a time
    /// and TimeToFull brings back all of them.
    /// </summary>
    private ArrayList vanishFloors;
    /// <summary>
    /// Set on every landing; the Ground check in Update compares the role's x with this floor.
    /// </summary>
    private GameObject currentFloor = null;//角色当前站的floor
    /// <summary>
    /// Vertical speed. InTheAir moves the role ySpeed*2 units per frame, not scaled by frame time,
    /// then subtracts yGravity.
    /// </summary>
    public float ySpeed;
    /// <summary>
    /// The four old* fields keep the base values taken in Start, after the minjie bonus. daojuClear
    /// and the Wait coroutines restore from them.
    /// </summary>
    private float oldSpeed;
    /// <summary>
    /// Bounce impulse used instead of upSpeed while Space is held; it is always upSpeed + 4 from
    /// Start.
    /// </summary>
    private float upJumpSpeed;
    private float oldGravity;
    private float OldMoveSpeed;
    /// <summary>
    /// Recomputed every active Update, so only a Space key held at the moment of landing gives the
    /// higher bounce.
    /// </summary>
    private bool spaceFlag = false;
    private Vector3 screen;
    enum MoveStatus { Ground, Air }
    /// <summary>
    /// Added to ySpeed on each landing. Start adds minjie/3, and the yao and huoyan items change
    /// it.
    /// </summary>
    public float upSpeed = 8;
    /// <summary>
    /// Subtracted from ySpeed once per frame; InTheAir lowers it near the top of a jump and the
    /// items change it.
    /// </summary>
    private float yGravity = 0.3f;
    /// <summary>
    /// Horizontal speed in units per second, multiplied by the input value. The du item negates it,
    /// which flips the controls.
    /// </summary>
    private float moveSpeed = 600;
    private float speed = 430;
    private MoveStatus moveStatus;
    /// <summary>
    /// Names of lieban floors that have been cracked once; a second landing on a listed name breaks
    /// that floor.
    /// </summary>
    private ArrayList list = new ArrayList();

    /// <summary>
    /// Coin price per item, indexed by paydaoju - 1: 1 huoyan 78, 2 time 88, 3 daliwan 98, 4 huoju
    /// 68.
    /// </summary>
    private int[] daojuPrice = new int[]{ 78, 88, 98, 68 };
    /// <summary>
    /// Page counter of the general tutorial, advanced by waitTimeForPlay.
    /// </summary>
    private int playCount = 1;
    /// <summary>
    /// Per-frame scale step of the counter-label pop in LateUpdate. It grows while the label
    /// enlarges and goes back to 0.01 when the pop ends.
    /// </summary>
    private float rate = 0.01f;
    private float minjie;
    /// <summary>
    /// Set from input; a landing uses it to turn the yanwu smoke.
    /// </summary>
    private bool Dir; //true 右
    //计时
    private float firstTime;
    /// <summary>
    /// While true, Update shrinks the time bar; TimeToFull sets it.
    /// </summary>
    private bool timeUp;
    public GameObject timeFull;
    //新手引导
    private float stayTime = 3;
    private bool ready;
    public float guanka;
    public bool NewGame;
    /// <summary>
    /// Tutorial stage. 0 means no page; 1 to 3 are general pages; above 5, NewOver - 5 picks item
    /// slot daoju-1 to daoju-4, and 10 or more closes the item tutorial.
    /// </summary>
    public int NewOver;
    private float h;
    /// <summary>
    /// tan is true while the tanban-1 child of the spring floor held in tanhuang is sliding back
    /// down after a landing.
    /// </summary>
    private bool tan;
    /// <summary>
    /// Set to the name of the xianjing floor landed on last.
    /// </summary>
    public string xian;
    private GameObject tanhuang = null;
    private GameObject xianjing = null;
    /// <summary>
    /// True while an item effect runs; daojuClear, WaitDu, WaitQiu, WaitHuoyan and WaitAndPrint
    /// clear it.
    /// </summary>
    private bool daoju;
    public string yinyue;
    public GameObject huoyan;
    public GameObject huoju;
    /// <summary>
    /// The four stock counts mirror the ToolXML keys huoju, huoyan, daliwan and shijian; each use
    /// or purchase writes the key back.
    /// </summary>
    private int huojuCount;
    private int huoyanCount;
    private int daliwanCount;
    private int timeCount;
    /// <summary>
    /// Same order as slots daoju-1 to daoju-4: huoju, huoyan, daliwan, time.
    /// </summary>
    private int[] userArr;
    /// <summary>
    /// Sprite name of a hide switch before the "0" suffix is added. One field is shared by all
    /// switches, and it is used to put that name back.
    /// </summary>
    private string oldSpriteName;
    private string xuanguan;
    /// <summary>
    /// Which item the purchase dialog sells (1 huoyan, 2 time, 3 daliwan, 4 huoju). Each item
    /// method sets it first, and addDaoju reads it.
    /// </summary>
    private int paydaoju;
    private GameObject bag;
    public GameObject cz1;
    public GameObject cz2;
    public GameObject cz3;
    public GameObject cz4;
    public GameObject readys;
    /// <summary>
    /// Movement in Update runs only while this is 1.
    /// </summary>
    public int readyState;
    /// <summary>
    /// Update does nothing until this equals 3.
    /// </summary>
    public int findJewel;
    public GameObject daojuJin;
    private GameObject zanting;
    private GameObject compass;
    private GameObject star3;
    /// <summary>
    /// Allows only one WaitRecover to be pending at a time.
    /// </summary>
    private bool recover;
    private string daguan;

    private AudioClip sansound, dusound, suiban, jumpsound, tanhuangSound;
    /// <summary>
    /// Loads the clips, wires the UI and builds the floor list, so it must finish before the first
    /// Update uses floors or bag.
    /// </summary>
    void Start()
    {
        sansound = Resources.Load("sanSound") as AudioClip;
        dusound = Resources.Load("duSound") as AudioClip;
        suiban = Resources.Load("suiSound") as AudioClip;
        jumpsound = Resources.Load("jumpsound") as AudioClip;
        tanhuangSound = Resources.Load("tanhuangSound") as AudioClip;
        star3 = Resources.Load("star3") as GameObject;
        // All four recharge buttons share MyDelegateFunc, which sets plan from whichever object
        // was clicked.
        cz1.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
        cz2.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
        cz3.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
        cz4.GetComponent<tk2dUIItem>().OnClickUIItem += MyDelegateFunc;
        // A value of "0" means sound off; LateUpdate reads it every frame to mute the UI audio and
        // to keep the background music off.
        yinyue = ToolXML.ReadXml("sound");
        // Starting airborne makes the role fall under gravity until the landing test finds a
        // floor.
        moveStatus = MoveStatus.Air;
        floors = new ArrayList();
        vanishFloors = new ArrayList();
        GameObject tiaobans = GameObject.Find("tiaobans");
        foreach (Transform child in tiaobans.transform)
        {
            floors.Add(child.gameObject);
            // An odd-numbered hide floor starts out of the list; landing on the even switch
            // numbered one lower reveals it. Int32.Parse runs only for hide-tagged children, and
            // it throws if such a name is not a number.
            if (child.tag == "hide" && System.Int32.Parse(child.name) % 2 != 0)
            {
                floors.Remove(child.gameObject);
            }
        }
        // Indices used: 5 minjie, 6 guanka, 7 xuanguan (read a second time), 8 daguan, 9 huoju, 10
        // time, 11 huoyan, 12 daliwan.
        string[] datas = ToolXML.ReadFreeXml();
        minjie = float.Parse(datas[5]);
        guanka = float.Parse(datas[6]);
        xuanguan = ToolXML.ReadFreeXml()[7];
        huojuCount = int.Parse(datas[9]);
        huoyanCount = int.Parse(datas[11]);
        daliwanCount = int.Parse(datas[12]);
        timeCount = int.Parse(datas[10]);
        userArr = new int[] { huojuCount, huoyanCount, daliwanCount, timeCount };
        // Each slot label shows "X" plus its stock; an empty slot gets the sprite named after the
        // slot itself.
        for (int i = 1; i <= 4; i++)
        {
            GameObject daoju = GameObject.Find("daoju-" + i);
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = ("X"+userArr[i - 1]);
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
            if(userArr[i - 1] == 0) {
                daoju.GetComponent<tk2dSprite>().SetSprite("daoju-" + i);
            }
        }
        daguan = datas[8];
        // xuanguan 1 with daguan 1 starts the general tutorial at stage 1 with blk and daojuJin
        // shown. xuanguan 2 with daguan 1 starts the item tutorial at stage 6 with the skip
        // button. Any other pair destroys the tutorial objects.
        if (xuanguan == "1" && daguan == "1")
        {
            blk.SetActive(true);
            daojuJin.SetActive(true);
            NewOver = 1;
        }
        else if (xuanguan == "2" && daguan == "1")
        {
            NewOver = 6;
            skipButt.SetActive(true);
        }
        else
        {
            Destroy(newPlay);
            Destroy(blk);
        }
        // Example: minjie 6 gives upSpeed 8 + 2 = 10, so oldSpeed is 10 and upJumpSpeed is 14.
        upSpeed += (minjie / 3);
        oldSpeed = upSpeed;
        oldGravity = yGravity;
        upJumpSpeed = upSpeed + 4;
        OldMoveSpeed = moveSpeed;
        firstTime = GameObject.Find("time").transform.localScale.x;
        if(GameObject.Find("GameSound")) {
            // The background clip is picked by daguan, so daguan "1" loads "SoundBG1".
            GameObject.Find("GameSound").GetComponent<AudioSource>().clip = Resources.Load("SoundBG" + daguan) as AudioClip;
        }
        h = GameObject.Find("GameObject").transform.localScale.x;
        bag = GameObject.Find("bag");
        bag.GetComponent<BoxCollider>().enabled = false;
        Resources.UnloadUnusedAssets();
        // The integer overload of Random.Range excludes its upper bound, so this picks one of
        // poin-1 to poin-5.
        int randPoint = UnityEngine.Random.Range(1, 6);
        GameObject.Find("randPoint").GetComponent<tk2dSprite>().SetSprite("poin-" + randPoint);
        zanting = GameObject.Find("zanting");
        compass = GameObject.Find("compass");
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Closes a general tutorial page after waitTime. It undoes the z offsets that stage 2 or 3
    /// applied in Update, then clears NewGame so Update runs again, and waitTimeForPlay picks the
    /// next stage 2 s later.
    /// </summary>
    public IEnumerator waitTimeFor(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        NewGame = false;
        if(NewOver == 2) {
            GameObject.Find("Time").transform.position = GameObject.Find("Time").transform.position + new Vector3(0, 0, 40);
        } else if(NewOver == 3) {
            GameObject.Find("dan0").transform.localPosition = GameObject.Find("dan0").transform.localPosition + new Vector3(0, 0, 175);
            GameObject.Find("baoshi0").transform.localPosition = GameObject.Find("baoshi0").transform.localPosition + new Vector3(0, 0, 175);
        }
        NewOver = 0;
        newPlay.SetActive(false);
        StartCoroutine("waitTimeForPlay", 2);
    }
    /// <summary>
    /// Trace from stage 1: playCount becomes 2, so stage 2 shows. After that page playCount becomes
    /// 3, and 3 is mapped to 0, so the general tutorial ends after page 2 on this path.
    /// </summary>
    private IEnumerator waitTimeForPlay(float time)
    {
        yield return new WaitForSeconds(time);
        playCount++;
        NewOver = playCount;
        if(NewOver == 3 || NewOver == 4) {
            NewOver = 0;
        }

    }
    /// <summary>
    /// Ends the item tutorial: hides the page, clears the stage and lets Update run again.
    /// </summary>
    private IEnumerator waitTimeForWait(float time)
    {
        yield return new WaitForSeconds(time);
        newPlay.SetActive(false);
        NewOver = 0;
        NewGame = false;
    }
    string oldOver;
    /// <summary>
    /// Runs when an item is used during the item tutorial. It undoes the slot's -9 z lift from
    /// Update, moves the quan ring 200 units down, and holds NewOver at 0 for waitTime before
    /// setting NewOver to the old stage plus one. Example: stage 6 becomes stage 7 after 3 s, and
    /// Update then shows the page for slot daoju-2.
    /// </summary>
    public IEnumerator waitTimeForDaoju(float waitTime) 
    {
        GameObject.Find("daoju-" + (NewOver - 5)).transform.localPosition = GameObject.Find("daoju-" + (NewOver - 5)).transform.localPosition + new Vector3(0, 0, 9);
        GameObject.Find("quan").transform.position = GameObject.Find("quan").transform.position - new Vector3(0, 200, 0);
        oldOver = "" + NewOver;
        NewGame = false;
        newPlay.SetActive(false);
        int oldInt = int.Parse(oldOver) + 1;
        oldOver = "" + oldInt;
        NewOver = 0;
        yield return new WaitForSeconds(waitTime);
        NewOver = int.Parse(oldOver);
        
    }
    /// <summary>
    /// After waitTime, shows the readys object and hides the random hint sprite.
    /// </summary>
    public IEnumerator waitTimeForPoint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        readys.SetActive(true);
        GameObject.Find("randPoint").SetActive(false);
        StopCoroutine("waitTimeForPoint");
    }
    /// <summary>
    /// Closes the tutorial at once and resumes time.
    /// </summary>
    private void skip()
    {
        newPlay.SetActive(false);
        NewOver = 0;
        NewGame = false;
        Time.timeScale = 1;
    }
    private int action;
    private GameObject TextObj;
    void Update()
    {
        // Every tutorial page sets NewGame, so the whole body, movement included, is skipped while
        // a page is open. The role stays frozen until a coroutine clears NewGame.
        if (GameObject.Find("startEffect") == null && NewGame == false && findJewel.Equals(3))
        {
            // Movement needs time running and readyState 1; otherwise the camera's audio is
            // paused.
            if (Time.timeScale != 0 && readyState == 1)
            {
                bag.GetComponent<BoxCollider>().enabled = true;
                zanting.GetComponent<BoxCollider>().enabled = true;
                // Opening a page sets NewGame, so this block runs once per stage; waitTimeFor
                // closes the page 4 s later.
                if (NewOver > 0 && NewOver < 4)
                {
                    NewGame = true;
                    newPlay.SetActive(true);
                    GameObject playpoint = GameObject.Find("playpoint");
                    if (NewOver == 1)
                    {
                        playpoint.GetComponent<tk2dSprite>().SetSprite("new1");
                        GameObject newPlay2 = Instantiate(playpoint) as GameObject;
                        newPlay2.name = "playpoint2";
                        newPlay2.GetComponent<tk2dSprite>().SetSprite("new2");
                        newPlay2.transform.parent = newPlay.transform;
                        newPlay2.transform.localPosition = new Vector3(0, -80, -1);

                        // Reveals the first torch held in PrefabBrick.huojuArray for the first
                        // tutorial page.
                        ArrayList huojuTest = GameObject.Find("beijing").GetComponent<PrefabBrick>().huojuArray;
                        GameObject huojuTest2 = huojuTest[0] as GameObject;
                        huojuTest2.SetActive(true);

                    }
                    else if (NewOver == 2)
                    {
                        Destroy(GameObject.Find("playpoint2"));
                        playpoint.GetComponent<tk2dSprite>().SetSprite("new3");
                        GameObject timePiao = GameObject.Find("Time");
                        playpoint.transform.position = timePiao.transform.position - new Vector3(0, 70, 0);
                        // Subtracting z + 1 leaves the hint at local z -1, in front of its parent.
                        playpoint.transform.localPosition = playpoint.transform.localPosition - new Vector3(0, 0, playpoint.transform.localPosition.z + 1);
                        // Pulls Time 40 units toward the viewer while the page shows; waitTimeFor
                        // pushes it back.
                        timePiao.transform.position = timePiao.transform.position - new Vector3(0, 0, 40);
                    }
                    else if (NewOver == 3)
                    {
                        // Stops any pending tutorial coroutines before this stage starts its own
                        // waitTimeFor.
                        StopAllCoroutines();
                        Destroy(playpoint);
                        NewGame = true;
                        GameObject.Find("dan0").transform.localPosition = GameObject.Find("dan0").transform.localPosition - new Vector3(0, 0, 175);
                        GameObject.Find("baoshi0").transform.localPosition = GameObject.Find("baoshi0").transform.localPosition - new Vector3(0, 0, 175);
                    }
                    StartCoroutine("waitTimeFor", 4);
                }
                else if (NewOver > 5)
                {

                    NewGame = true;
                    newPlay.SetActive(true);
                    GameObject daojuPlay = GameObject.Find("playpoint");
                    daojuPlay.GetComponent<tk2dSprite>().SetSprite("daoju" + (NewOver - 5));
                    daojuPlay.transform.localPosition = new Vector3(0, -360, -1);
                    if(NewOver < 10) {
                        GameObject.Find("daoju-" + (NewOver - 5)).transform.localPosition = GameObject.Find("daoju-" + (NewOver - 5)).transform.localPosition + new Vector3(0, 0, -9);
                        GameObject.Find("quan").transform.position = GameObject.Find("daoju-" + (NewOver - 5)).transform.position;
                    } else {
                        StartCoroutine("waitTimeForWait", 3);
                    }
                }
                spaceFlag = false;
                if (Input.GetKey(KeyCode.Space))
                {
                    spaceFlag = true;
                }
                ReadLeftOrRight();
                // Leaves the ground once the role's x is farther from the floor's centre than the
                // floor's half width.
                if (moveStatus == MoveStatus.Ground)
                {
                    float x = role.transform.localPosition.x;
                    if (Mathf.Abs(x - currentFloor.transform.localPosition.x) > currentFloor.renderer.bounds.extents.x)
                    {
                        moveStatus = MoveStatus.Air;
                    }
                }
                else if (moveStatus == MoveStatus.Air)
                {
                    if (chisan)
                    {
                        // While the san effect is on and the role falls, gravity drops to 0.02 and
                        // the umbrella shows; while it rises, normal gravity returns.
                        if (ySpeed <= 0)
                        {
                            yGravity = 0.02f;
                            san.SetActive(true);
                            if(yinyue != "0")
                            san.GetComponent<AudioSource>().clip = sansound;
                        }
                        else
                        {
                            san.SetActive(false);
                            yGravity = oldGravity;
                        }
                    }
                    if (chiyao)
                    {
                        // The yao object spins at 360 degrees per second. While rising, a star
                        // spawns under the role each frame with an x offset of -35 to 34 and half
                        // scale about half the time.
                        yao.transform.Rotate(Vector3.forward * Time.deltaTime * 360);
                        if (ySpeed > 0)
                        {
                            GameObject go1 = star3;
                            GameObject go = Instantiate(go1) as GameObject;
                            go.transform.parent = GameObject.Find("rightDir").transform;

                            go.transform.position = GameObject.Find("role").transform.position - new Vector3(UnityEngine.Random.Range(-35, 35), 60, -1);
                            if (UnityEngine.Random.value > 0.5)
                            {
                                go.transform.localScale = new Vector3(0.5f, 0.5f, 0);
                            }
                    
                        }
                    }
                    InTheAir();
                }
            }
            else
            {
                GameObject.Find("Camera").GetComponent<AudioSource>().Pause();
            }
            if (timeUp)
            {
                // Shrinks 0.2 per second, so a bar at scale 1 empties in 5 s. It also runs while
                // paused, but deltaTime is then 0, so the bar does not move.
                GameObject.Find("time").transform.localScale = GameObject.Find("time").transform.localScale - new Vector3(0.2f * Time.deltaTime, 0, 0);
                if (GameObject.Find("time").transform.localScale.x <= 0)
                {
                    timeUp = false;
                    timeFull.transform.gameObject.GetComponent<tk2dSpriteAnimator>().Stop();
                    timeFull.SetActive(false);
                    tk2dUIAudioManager.Instance.StopAllCoroutines();
                    GameObject.Find("time").GetComponent<timeUi>().timeHint = 0;
                    GameObject.Find("time").GetComponent<timeUi>().gameBack = false;
                }
            }
        }
    }
    void LateUpdate()
    {
        // Pop of the counter label. Growth adds the rising rate (0.01, 0.02 ...), so the scale
        // goes 1.01, 1.03, 1.06 ... 1.55 in ten frames. It then shrinks by the fixed rate of 0.11
        // each frame until it falls below 1, and at that point it snaps back to 1.
        if(action == 1) {
            TextObj.transform.localScale += Vector3.one * rate;
            rate += 0.01f;
            if(TextObj.transform.localScale.x > 1.5f) {
                action = 2;
            }
        }
        if(action == 2) {
            TextObj.transform.localScale -= Vector3.one * rate;
            if(TextObj.transform.localScale.x < 1) {
                TextObj.transform.localScale = Vector3.one;
                action = 0;
                rate = 0.01f;
            }
        }
        // Keeps the UI audio mute in step with the sound setting every frame.
        if(yinyue != "0") {
            tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute = false;
        } else {
            tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute = true;
        }
        if(GameObject.Find("GameSound")) {
            // Restarts the background music whenever it has stopped while sound is on and the game
            // is running, and stops it while paused.
            if(GameObject.Find("GameSound").GetComponent<AudioSource>().isPlaying == false && yinyue != "0" && Time.timeScale != 0) {
                GameObject.Find("GameSound").GetComponent<AudioSource>().Play();
            } else if(Time.timeScale == 0) {
                GameObject.Find("GameSound").GetComponent<AudioSource>().Stop();
            }
        }
    }
    void CmrMove()
    {
    }


    /// <summary>
    /// Moves the role sideways once per active frame. Tilt is used on Android and the A/D keys
    /// elsewhere.
    /// </summary>
    private void ReadLeftOrRight()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            float moveValue = Input.acceleration.x;
            //移动值范围分段
            if(moveValue > 0.25f) {
                moveValue = 0.5f;
            } else if(moveValue < -0.25f) {
                moveValue = -0.5f;
            } else if(moveValue > 0.1 && moveValue <= 0.25f) {

                moveValue = 0.35f;
            } else if(moveValue < -0.1 && moveValue >= -0.25f) {
                moveValue = -0.35f;
                
            } else if(moveValue > 0.08) {
                moveValue = 0.3f;
                
            } else if(moveValue < -0.08) {
                moveValue = -0.3f;
                
            }

            // Tilts within 0.05 of zero do not move the role. In both moving branches the
            // translation along the role's local x is negative; the two branches differ in this
            // object's rotation and in Dir.
            if (moveValue > 0.05f)
            {
                role.transform.Translate(-moveSpeed * Time.smoothDeltaTime * moveValue * 2, 0, 0);
                transform.rotation = Quaternion.Euler(0,180,0);
                Dir = true;
            }
            else if (moveValue < -0.05f)
            {
                role.transform.Translate(moveSpeed * Time.smoothDeltaTime * moveValue * 2, 0, 0);
                transform.rotation = Quaternion.Euler(0, 0, 0);
                Dir = false;
            }
            else
            {
                role.transform.Translate(0, 0, 0);
            }
        }
        else
        {
            // Both keys translate by the same -moveSpeed * dt and differ in this object's rotation
            // and Dir. If both are held, the role moves twice and the D facing wins.
            if (Input.GetKey(KeyCode.A))
            {
                role.transform.Translate(-moveSpeed * Time.smoothDeltaTime, 0, 0);
                transform.eulerAngles = new Vector3(0, 0, 0);
                Dir = false;
            }
            if (Input.GetKey(KeyCode.D))
            {
                role.transform.Translate(-moveSpeed * Time.smoothDeltaTime, 0, 0);
                transform.eulerAngles = new Vector3(0,180,0);
                Dir = true;
            }
        }
    }
    /// <summary>
    /// Runs every airborne frame. It moves the role, refreshes the fanping/fanshu floors, animates
    /// the spring, and while falling tests each floor for a landing. A landing returns early and
    /// skips gravity for that frame.
    /// </summary>
    private void InTheAir()
    {
        // Movement is per frame and not scaled by time, so the jump height depends on frame rate.
        role.transform.Translate(0, ySpeed * 2, 0);
        // PrefabBrick.pingheng picks which of fanping or fanshu may be landed on; the loop below
        // drops the other kind.
        if (GameObject.Find("beijing").GetComponent<PrefabBrick>().pingheng) {
            GameObject tiaobans = GameObject.Find("tiaobans");
            foreach(Transform child in tiaobans.transform) {
                if(child.name== "fanping" && !floors.Contains(child.gameObject)) {
                    floors.Add(child.gameObject);
                }
            }
        } else {
            GameObject tiaobans = GameObject.Find("tiaobans");
            foreach(Transform child in tiaobans.transform) {
                if(child.name== "fanshu" && !floors.Contains(child.gameObject)) {
                    floors.Add(child.gameObject);
                }
            }
        }
        if (tan) {
            // Pushes the spring plate down at 50 units per second from y 55; at y 20 or below it
            // stops, after about 0.7 s.
            tanhuang.transform.FindChild("tanban-1").Translate(Vector3.down * Time.deltaTime * 50);
            Vector3 vv = tanhuang.transform.FindChild("tanban-1").localPosition;
            if (vv.y <= 20) {
                tan = false;
            }
        }
        // Landings are tested only while falling or at the top of a jump, so the role passes up
        // through floors.
        if (ySpeed <= 0)
        {
            //遍历所有地板
            float roleX = role.transform.localPosition.x;
            foreach (GameObject floor in floors)
            {
                if (!GameObject.Find("beijing").GetComponent<PrefabBrick>().pingheng)
                {
                    // Drops the floor that the current pingheng state rules out. Breaking right
                    // after the removal keeps the foreach from continuing over the changed list;
                    // the landing test runs again next frame.
                    if(floor.name== "fanping") {
                        floors.Remove(floor);
                        break;
                    }
                }
                else if (floor.name== "fanshu")
                {
                    floors.Remove(floor);
                    break;
                }
                        // Horizontal overlap with a 30-unit margin. Example: floor half width 100
                        // and role half width 40 give a hit while the centres are less than 130
                        // apart.
                        if (Mathf.Abs(roleX - floor.transform.localPosition.x) - role.renderer.bounds.extents.x < floor.renderer.bounds.extents.x - 30)//水平方向与地板重叠，可以碰撞
                        {
                            //role落下来后的y点
                            float roleY = role.transform.localPosition.y - role.renderer.bounds.extents.y;
                            //地板上段的y点
                            float floorY = floor.transform.localPosition.y + floor.renderer.bounds.extents.y;

                            // A landing counts when the role's bottom is within the floor's half
                            // height of the floor's centre. The role is then snapped so its bottom
                            // rests on the floor's top.
                            if (Mathf.Abs(roleY - floor.transform.localPosition.y) <= floor.renderer.bounds.extents.y)//角色上套着地板
                            {
                                moveStatus = MoveStatus.Ground;
                                role.transform.localPosition = new Vector3(role.transform.localPosition.x, floorY + role.renderer.bounds.extents.y, role.transform.localPosition.z);
                                ySpeed = 0;
                                currentFloor = floor;
                                // The status goes back to Air at once, and the bounce below gives
                                // a new upward speed on every landing.
                                moveStatus = MoveStatus.Air;
                                // Spring floor: ySpeed 3 plus the bounce added below gives upSpeed
                                // + 3, and the plate is raised to y 55 for the press animation.
                                if (floor.tag == "tanban") {
                                    ySpeed = 3;
                                    tanhuang = floor.gameObject;
                                    tanhuang.transform.FindChild("tanban-1").localPosition = new Vector3(1.5f, 55, 1);
                                    tk2dUIAudioManager.Instance.Play(tanhuangSound);
                                    tan = true;
                                } else if (floor.tag == "chuansong") {
                                    // Teleport pairs are an even name and the next odd one;
                                    // example: "6" sends the role to "7", and "7" sends it to "6".
                                    // The target must also be tagged chuansong.
                                    if (System.Int32.Parse(floor.name) % 2 == 0) {
                                        GameObject gm = GameObject.Find((System.Int32.Parse(floor.name) + 1) + string.Empty);
                                        if (gm.tag == "chuansong") {
                                            role.transform.position = gm.transform.position;
                                        }

                                    } else {
                                        GameObject gm = GameObject.Find((System.Int32.Parse(floor.name) - 1) + string.Empty);
                                        if (gm.tag == "chuansong") {
                                            role.transform.position = gm.transform.position;
                                        }
                                    }
                                } else if (floor.tag == "yunduo") {
                                    // A cloud starts moving once, on the first landing; the name
                                    // "yunyou" sets moveyou, and any other name clears it.
                                    if (floor.GetComponent<yunMove>().move == 0) {
                                        floor.GetComponent<yunMove>().move = 1;
                                        if (floor.name == "yunyou") {
                                            floor.GetComponent<yunMove>().moveyou = true;
                                        } else {
                                            floor.GetComponent<yunMove>().moveyou = false;
                                        }
                                    }
                                } else if (floor.tag == "hide") {
                                    GameObject[] gmArray = GameObject.FindGameObjectsWithTag("hide");
                                    // Even hide switches toggle. A 6-character sprite name gets
                                    // "0" appended, and the hide floor numbered one higher is
                                    // shown and added to floors. Any other length puts back
                                    // oldSpriteName and hides and removes that floor again.
                                    if (System.Int32.Parse(floor.name) % 2 == 0) {
                                        tk2dSprite ts1 = floor.transform.GetChild(0).GetComponent<tk2dSprite>();
                                        if (ts1.CurrentSprite.name.Length == 6) {
                                            oldSpriteName = ts1.CurrentSprite.name;
                                            ts1.SetSprite(ts1.CurrentSprite.name +0);
                                            foreach (GameObject gm in gmArray) {
                                                if (gm.name == (System.Int32.Parse(floor.name) + 1) + string.Empty) {
                                                    gm.renderer.enabled = true;
                                                    floors.Add(gm);
                                                }
                                            }
                                        } else {
                                            ts1.SetSprite(oldSpriteName);
                                            foreach (GameObject gm in gmArray) {
                                                if (gm.name == (System.Int32.Parse(floor.name) + 1) + string.Empty) {
                                                    gm.renderer.enabled = false;
                                                    floors.Remove(gm);
                                                }
                                            }
                                        }
                                    }

                                }


                                tk2dUIAudioManager.Instance.Play(jumpsound);

                                // Each landing adds the bounce impulse instead of setting it, so
                                // it adds onto the 3 a spring sets.
                                ySpeed += spaceFlag ? upJumpSpeed : upSpeed;
                                if (chisan)
                                {
                                    sanCount++;
                                    // The umbrella lasts five bounces, then the fall speed and
                                    // horizontal speed go back to their base values.
                                    if (sanCount == 5)
                                    {
                                        chisan = false;
                                        san.SetActive(false);
                                        yGravity = oldGravity;
                                        daoju = false;
                                        moveSpeed = OldMoveSpeed;
                                    }
                                }
                                if (floor.tag == "lieban")
                                {
                                    string floorName = floor.name;
                                    // The first landing cracks the floor (sprite lieban2). The
                                    // second plays the break animation, and once it finishes the
                                    // floor leaves floors and list, joins vanishFloors and is
                                    // deactivated.
                                    if (!list.Contains(floorName))
                                    {
                                        list.Add(floorName);
                                        floor.GetComponent<tk2dSprite>().SetSprite("lieban2");
                                    }
                                    else
                                    {
                                        tk2dSpriteAnimator se = floor.AddComponent<tk2dSpriteAnimator>();
                                        se.Library = Resources.Load("DaojuSpriteAnimation", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
                                        se.Play("suilie");
                                        tk2dUIAudioManager.Instance.Play(suiban);
                                        se.AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
                                        {
                                            list.Remove(floorName);
                                            floors.Remove(floor);
                                            vanishFloors.Add(floor);
                                            floor.SetActive(false);
                                        };
                                    }
                                }
                                else if (floor.tag == "piaoyi")
                                {
                                    floor.transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play("zayan");
                                }
                                else if (floor.tag == "duanmu")
                                {
                                    // A duanmu floor breaks on the first landing. After its
                                    // animation its sprite goes back to "lieban" before it is
                                    // deactivated.
                                    tk2dSpriteAnimator se1 = floor.AddComponent<tk2dSpriteAnimator>();
                                    se1.Library = Resources.Load("DaojuSpriteAnimation", typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;
                                    se1.Play("duanmu");
                                    tk2dUIAudioManager.Instance.Play(suiban);
                                    se1.AnimationCompleted = delegate (tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
                                    {
                                        floors.Remove(floor);
                                        floor.GetComponent<tk2dSprite>().SetSprite("lieban");
                                        vanishFloors.Add(floor);
                                        floor.SetActive(false);
                                    };
                                }
                                else if (floor.tag == "xianjing")
                                {
                                        floor.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("xianjing-2");
                                        xian = floor.name;
                                }
                                gameObject.GetComponent<tk2dSpriteAnimator>().Stop();
                                GameObject.Find("yanwu").GetComponent<tk2dSpriteAnimator>().Stop();
                                GameObject.Find("yanwu").GetComponent<tk2dSpriteAnimator>().Play("qiti");
                            // Turns the landing smoke to match the facing in Dir.
                            if (Dir)
                            {
                                GameObject.Find("yanwu").transform.rotation = Quaternion.Euler(0, 0, 0);
                            } else
                            {
                                GameObject.Find("yanwu").transform.rotation = Quaternion.Euler(0, 180, 0);
                            }
                                GameObject.Find("yanwu").transform.localPosition = gameObject.transform.localPosition;
                                if (!chiyao)
                                {
                                    gameObject.GetComponent<tk2dSpriteAnimator>().Play("jump");
                                }
                                else
                                {
                                    gameObject.GetComponent<tk2dSpriteAnimator>().Play("jump2");
                                }

                                // After a landing with broken floors waiting, WaitRecover restores
                                // one of them 5 s later; recover blocks a second pending call.
                                if (!recover && vanishFloors.Count > 0)
                                {
                                    recover = true;
                                    StartCoroutine("WaitRecover", 5);
                                }
                                return;
                            }
                }
            }
        }
        // Near the top of a jump (ySpeed between -0.3 and 0) gravity drops to 0.015 for a short
        // hang. huoyan, san and qiu keep their own gravity.
        if (!huoyan.activeSelf && !chisan && !chiqiu)
        {
            if (ySpeed < 0 && ySpeed > -0.3f)
            {
                yGravity = 0.015f;
            }
            else
            {
                yGravity = oldGravity;
            }
        }
        ySpeed -= yGravity;
        // Caps this object's local y at 2100; the role is moved separately above.
        if (transform.localPosition.y >=  2100) {
            transform.localPosition = new Vector3(transform.localPosition.x, 2100, transform.localPosition.z);
        }
    }
    /// <summary>
    /// Restores the oldest broken floor (index 0) after waitTime. It is re-enabled, re-added to
    /// floors and reset to its tag's sprite in PublicSpriteCollection. Other entries wait for later
    /// landings.
    /// </summary>
    private IEnumerator WaitRecover(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (vanishFloors.Count == 0)
        {
            recover = false;
            yield break;
        }
        GameObject[] arr = new GameObject[vanishFloors.Count];
        arr[0] = vanishFloors.ToArray()[0] as GameObject;
        arr[0].SetActive(true);
        floors.Add(arr[0]);
        tk2dSprite sp = arr[0].GetComponent<tk2dSprite>();
        sp.Collection = Resources.Load("PublicSpriteCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
        if (arr[0].tag == "lieban")
        {
            sp.SetSprite("lieban");
        }
        else if (arr[0].tag == "duanmu")
        {
            sp.SetSprite("duanmu");
        }
        vanishFloors.Remove(arr[0]);
        recover = false;


    }
    /// <summary>
    /// Starts the umbrella effect and cuts horizontal speed by 30 percent: 600 becomes 420.
    /// daojuClear clears daoju first, so the check always passes here.
    /// </summary>
    public void method_san()
    {
        daojuClear();
        if (!daoju)
        {
            daoju = true;
            sanSound = true;
            chisan = true;
            sanCount = 0;
            moveSpeed = moveSpeed - moveSpeed * 3 / 10;
        }
    }
    /// <summary>
    /// Uses one daliwan if stocked. During a tutorial stage the stock is kept and waitTimeForDaoju
    /// advances the stage instead. The effect sets upSpeed to base + 2 and turns on chiyao for the
    /// stars and the jump2 clip. With no stock it opens the purchase dialog (paydaoju 3, 98 coins)
    /// or the recharge dialog, and both pause time.
    /// </summary>
    private void method_yao()
    {
        paydaoju = 3;
        if (daliwanCount > 0)
        {
            if(NewOver == 0) {
                daliwanCount--;
            } else {
                StartCoroutine("waitTimeForDaoju",3);
            }
            
            GameObject daoju = GameObject.Find("daoju-3");
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = ("X" + (daliwanCount));
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
            if(TextObj) {
                TextObj.transform.localScale = Vector3.one;
            }
            TextObj = daoju.transform.GetChild(0).gameObject;
            action = 1;
            if(daliwanCount == 0) {
                daoju.GetComponent<tk2dSprite>().SetSprite("daoju-3");
            }
            ToolXML.UpdateFreeXml("daliwan", daliwanCount);
            daojuClear();
            if (!this.daoju)
            {
                this.daoju = true;
                upSpeed = oldSpeed;
                chiyao = true;
                upSpeed += 2;
                yao.SetActive(true);
                yaoCount = 0;
                Time.timeScale = 1f;
            }

        }
        else
        {
            // Compares the saved coin balance with this item's price; enough coins opens daojuPay,
            // otherwise chongzhi. Both get a WinStyle component and pause time.
            if (int.Parse(ToolXML.ReadXml("jinbi")) >= daojuPrice[paydaoju - 1])
            {
                daojuPay.SetActive(true);
                black.SetActive(true);
                daojuPay.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
            else
            {
                chongzhi.SetActive(true);
                black.SetActive(true);
                chongzhi.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
        }
    }

    /// <summary>
    /// Asks AndroidTool for a payment; the result string comes back to backResult on this object.
    /// </summary>
    public void ComeBack() {
        AndroidTool.GetInstance.pay("PAYCODE_PLACEHOLDER_BACK", gameObject.name, "backResult");
    }

    void backResult(string msg) {
        // Only the result "T" closes the back dialog, resumes time and refills the timer.
        if (msg.Equals("T")) {
            Time.timeScale = 1f;
            point_Back.SetActive(false);
            black.SetActive(false);
            Destroy(point_Back.GetComponent<WinStyle>());
            TimeToFull();
        }
    }
    /// <summary>
    /// Refills the timer: starts the timeFull animation and the bar countdown, brings back every
    /// broken floor with its tag's sprite, clears vanishFloors and hides timeWarn if present.
    /// </summary>
    private void TimeToFull()
    {
        timeFull.SetActive(true);
        timeFull.GetComponent<tk2dSpriteAnimator>().Play("timeFull");
        timeUp = true;
        foreach (GameObject gm in vanishFloors)
        {
            gm.SetActive(true);
            floors.Add(gm);
            tk2dSprite sp = gm.GetComponent<tk2dSprite>();
            sp.Collection = Resources.Load("PublicSpriteCollection", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
            if (gm.tag == "lieban")
            {
                sp.SetSprite("lieban");
            }
            else if (gm.tag == "duanmu")
            {
                sp.SetSprite("duanmu");
            }
        }
        if (GameObject.Find("timeWarn"))
        {
            GameObject.Find("timeWarn").SetActive(false);
        }
        vanishFloors.Clear();
        tk2dUIAudioManager.Instance.Play(Resources.Load("timefull") as AudioClip);
        Time.timeScale = 1;
    }
    /// <summary>
    /// Time item: pauses first, then uses one stock (kept during a tutorial stage) and refills the
    /// timer through TimeToFull, or opens the purchase dialog (88 coins) or the recharge dialog.
    /// </summary>
    private void method_time()
    {
        if (Time.timeScale != 0)
        {
            Time.timeScale = 0f;
        }
        paydaoju = 2;
        if (timeCount > 0)
        {
            if(NewOver == 0) {
                timeCount--;
            } else {
                StartCoroutine("waitTimeForDaoju",3);
            }
            GameObject daoju = GameObject.Find("daoju-4");
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text =("X"+(timeCount));
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
            if(TextObj) {
                TextObj.transform.localScale = Vector3.one;
            }
            TextObj = daoju.transform.GetChild(0).gameObject;
            action = 1;
            if(timeCount == 0) {
                daoju.GetComponent<tk2dSprite>().SetSprite("daoju-4");
            }
            ToolXML.UpdateFreeXml("shijian", timeCount);
            TimeToFull();
            Time.timeScale = 1;
        }
        else
        {
            if (int.Parse(ToolXML.ReadXml("jinbi")) >= daojuPrice[paydaoju - 1])
            {
                daojuPay.SetActive(true);
                black.SetActive(true);
                daojuPay.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
            else
            {
                chongzhi.SetActive(true);
                black.SetActive(true);
                chongzhi.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
        }
    }
    /// <summary>
    /// Fire item: cuts upSpeed by 40 percent and gravity by 70 percent. Example: upSpeed 10 and
    /// gravity 0.3 become 6 and 0.09. The stock and dialog handling follow method_yao; the price is
    /// 78.
    /// </summary>
    private void method_huoyan()
    {
        paydaoju = 1;
        if (huoyanCount > 0)
        {
            if(NewOver == 0) {
                huoyanCount--;
            } else {
                StartCoroutine("waitTimeForDaoju",3);
            }
            
            GameObject daoju = GameObject.Find("daoju-2");
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text =("X"+(huoyanCount));
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
            if(TextObj) {
                TextObj.transform.localScale = Vector3.one;
            }
            TextObj = daoju.transform.GetChild(0).gameObject;
            action = 1;
            if(huoyanCount == 0) {
                daoju.GetComponent<tk2dSprite>().SetSprite("daoju-2"); 
            }
            ToolXML.UpdateFreeXml("huoyan", huoyanCount);
            daojuClear();
            if (!this.daoju)
            {
                this.daoju = true;
                huoyan.SetActive(true);
                upSpeed -= upSpeed * 4 / 10;
                yGravity -= (yGravity * 7 / 10);
                Time.timeScale = 1f;
            }
        }
        else
        {
            if (int.Parse(ToolXML.ReadXml("jinbi")) >= daojuPrice[paydaoju - 1])
            {
                daojuPay.SetActive(true);
                black.SetActive(true);
                daojuPay.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
            else
            {
                chongzhi.SetActive(true);
                black.SetActive(true);
                chongzhi.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
        }
    }
    /// <summary>
    /// Torch item: shows the compass and uses one stock, or opens the purchase dialog (68 coins) or
    /// the recharge dialog. It does not call daojuClear, so any running effect continues.
    /// </summary>
    private void method_huoju()
    {
        paydaoju = 4;
        if (huojuCount > 0)
        {
            compass.renderer.enabled = true;
            if(NewOver == 0) {
                huojuCount--;
            } else {
               StartCoroutine("waitTimeForDaoju",3);
            }
            
            GameObject daoju = GameObject.Find("daoju-1");
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text =("X"+(huojuCount));
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
            daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
            if(TextObj) {
                TextObj.transform.localScale = Vector3.one;
            }
            TextObj = daoju.transform.GetChild(0).gameObject;
            action = 1;
            if(huojuCount == 0) {
                daoju.GetComponent<tk2dSprite>().SetSprite("daoju-1");
            }
            ToolXML.UpdateFreeXml("huoju", huojuCount);
            Time.timeScale = 1f;
        }
        else
        {
            if (int.Parse(ToolXML.ReadXml("jinbi")) >= daojuPrice[paydaoju - 1])
            {
                daojuPay.SetActive(true);
                black.SetActive(true);
                daojuPay.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
            else
            {
                chongzhi.SetActive(true);
                black.SetActive(true);
                chongzhi.AddComponent("WinStyle");
                Time.timeScale = 0f;
            }
        }
    }
    /// <summary>
    /// Reverses the controls by negating moveSpeed; WaitDu restores it after 10 s.
    /// </summary>
    public void method_du()
    {
        daojuClear();
        if (!daoju)
        {
            daoju = true;
            tk2dUIAudioManager.Instance.Play(dusound);
            chidu = true;
            moveSpeed = -moveSpeed;
            du.SetActive(true);
            StartCoroutine("WaitDu", 10f);
        }
    }
    /// <summary>
    /// Stops WaitDu and WaitQiu, clears every effect flag, hides all effect objects and restores
    /// the base speeds and gravity. Every effect starter calls it first, so a new item replaces the
    /// running one.
    /// </summary>
    private void daojuClear()
    {
        StopCoroutine("WaitDu");
        StopCoroutine("WaitQiu");
        daoju = false;
        chisan = false;
        chiyao = false;
        chidu = false;
        chiqiu = false;
        qiu.SetActive(false);
        san.SetActive(false);
        du.SetActive(false);
        yao.SetActive(false);
        huoyan.SetActive(false);
        moveSpeed = OldMoveSpeed;
        upSpeed = oldSpeed;
        yGravity = oldGravity;
    }
    /// <summary>
    /// Balloon effect: horizontal speed falls by a fifth (600 becomes 480). ySpeed is fixed at 1.5
    /// with no gravity, so the role rises steadily until WaitQiu ends it 5 s later.
    /// </summary>
    public void method_qiu()
    {
        daojuClear();
        print(daoju);
        if (!daoju)
        {
            daoju = true;
            chiqiu = true;
            qiu.SetActive(true);
            moveSpeed = moveSpeed - moveSpeed / 5;
            ySpeed = 1.5f;
            yGravity = 0;
            StartCoroutine("WaitQiu", 5f);
        }
    }
    /// <summary>
    /// Confirms a purchase for the item in paydaoju. It deducts the price, adds one to the saved
    /// and local stock, restores the slot icon, refreshes the label and starts its pop. If coins
    /// ran short in the meantime it switches to the recharge dialog.
    /// </summary>
    private void addDaoju()
    {
        if (int.Parse(ToolXML.ReadXml("jinbi")) >= daojuPrice[paydaoju - 1])
        {
            ToolXML.UpdateXml("jinbi", -daojuPrice[paydaoju - 1]);
            switch (paydaoju)
            {
                case 1:
                    ToolXML.UpdateFreeXml("huoyan", 1);
                    huoyanCount += 1;
                    GameObject daoju = GameObject.Find("daoju-2");
                    daoju.GetComponent<tk2dSprite>().SetSprite("huoyan");
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text =("X"+(huoyanCount));
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
                    if(TextObj) {
                        TextObj.transform.localScale = Vector3.one;
                    }
                    TextObj = daoju.transform.GetChild(0).gameObject;
                    action = 1;
                    break;
                case 2:
                    ToolXML.UpdateFreeXml("shijian", 1);
                    timeCount += 1;
                    daoju = GameObject.Find("daoju-4");
                    daoju.GetComponent<tk2dSprite>().SetSprite("TimeBiao");
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text =("X"+(timeCount));
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
                    if(TextObj) {
                        TextObj.transform.localScale = Vector3.one;
                    }
                    TextObj = daoju.transform.GetChild(0).gameObject;
                    action = 1;
                    break;
                case 3:
                    ToolXML.UpdateFreeXml("daliwan", 1);
                    daliwanCount += 1;
                    daoju = GameObject.Find("daoju-3");
                    daoju.GetComponent<tk2dSprite>().SetSprite("yao");
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text =("X"+(daliwanCount));
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
                    if(TextObj) {
                        TextObj.transform.localScale = Vector3.one;
                    }
                    TextObj = daoju.transform.GetChild(0).gameObject;
                    action = 1;
                    break;
                case 4:
                    ToolXML.UpdateFreeXml("huoju", 1);
                    huojuCount += 1;

                    daoju = GameObject.Find("daoju-1");
                    daoju.GetComponent<tk2dSprite>().SetSprite("huoju");
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = ("X"+(huojuCount));
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().maxChars = 4;
                    daoju.transform.GetChild(0).GetComponent<tk2dTextMesh>().Commit();
                    if(TextObj) {
                        TextObj.transform.localScale = Vector3.one;
                    }
                    TextObj = daoju.transform.GetChild(0).gameObject;
                    action = 1;
                    break;
            }

            daojuPay.SetActive(false);
            black.SetActive(false);
            Destroy(daojuPay.GetComponent<WinStyle>());
        }
        else
        {
            daojuPay.SetActive(false);
            chongzhi.SetActive(true);
        }
        // Time resumes only outside a tutorial page, so a page stays frozen.
        if (!NewGame)
        {
            Time.timeScale = 1f;
        }
    }
    /// <summary>
    /// Cancels the purchase dialog; like addDaoju, it resumes time only outside a tutorial page.
    /// </summary>
    private void quitPay()
    {
        if (!NewGame)
        {
            Time.timeScale = 1f;
        }
        daojuPay.SetActive(false);
        black.SetActive(false);
        Destroy(daojuPay.GetComponent<WinStyle>());
    }

    /// <summary>
    /// Ends the du effect after waitTime and restores moveSpeed.
    /// </summary>
    private IEnumerator WaitDu(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        chidu = false;
        daoju = false;
        du.SetActive(false);
        moveSpeed = OldMoveSpeed;
    }
    /// <summary>
    /// Ends the balloon after waitTime; gravity ends at oldGravity.
    /// </summary>
    private IEnumerator WaitQiu(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        daoju = false;
        yGravity = 0.18f;
        chiqiu = false;
        yGravity = oldGravity;
        qiu.SetActive(false);
        moveSpeed = OldMoveSpeed;
    }
    /// <summary>
    /// Ends the fire effect after waitTime and restores gravity and upSpeed.
    /// </summary>
    private IEnumerator WaitHuoyan(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        daoju = false;
        yGravity = oldGravity;
        huoyan.SetActive(false);
        upSpeed = oldSpeed;
    }
    private IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        daoju = false;
    }
    /// <summary>
    /// Credits coins for recharge plan p (1 to 4 gives 200, 450, 700 or 1000) and closes the
    /// recharge dialog. It then colours each gold_1 to gold_5 label red if its number is above the
    /// new balance, white otherwise.
    /// </summary>
    private void addGold(int p)
    {
        int[] arr1 = new int[] { 200, 450, 700, 1000 };
        ToolXML.UpdateXml("jinbi", arr1[p - 1]);
        chongzhi.SetActive(false);
        black.SetActive(false);
        Destroy(chongzhi.GetComponent<WinStyle>());
        int gold = int.Parse(ToolXML.ReadXml("jinbi"));
        int[] arrayInt = new int[5];
        for (int i = 1; i <= 5; i++)
        {
            arrayInt[i - 1] = int.Parse(GameObject.Find("gold_" + i).GetComponent<tk2dTextMesh>().text);
        }
        for (int i = 1; i <= 5; i++)
        {
            if (arrayInt[i - 1] > gold)
            {
                GameObject.Find("gold_" + i).GetComponent<tk2dTextMesh>().color = Color.red;
                GameObject.Find("gold_" + i).GetComponent<tk2dTextMesh>().Commit();
            }
            else
            {
                GameObject.Find("gold_" + i).GetComponent<tk2dTextMesh>().color = Color.white;
                GameObject.Find("gold_" + i).GetComponent<tk2dTextMesh>().Commit();
            }
        }
    }
    /// <summary>
    /// Sends the pay code for the chosen plan; resultOther gets the result by name.
    /// </summary>
    private void Submit()
    {
        string[] arrS = new string[] { "PAYCODE_PLACEHOLDER_1", "PAYCODE_PLACEHOLDER_2", "PAYCODE_PLACEHOLDER_3", "PAYCODE_PLACEHOLDER_4" };
        if (plan != 0)
        {
            AndroidTool.GetInstance.pay(arrS[plan - 1], gameObject.name, "resultOther");
        }
    }

    void resultOther(string msg) {
        // Coins are added only on "T"; the dialog closes either way.
        if (msg.Equals("T"))
        {
            addGold(plan);
        }
        xiaoshi();
    }

    /// <summary>
    /// Recharge plan picked in the dialog, 1 to 4; it starts at 1.
    /// </summary>
    private int plan = 1;
    public GameObject blk;
    public GameObject skipButt;
    public void MyDelegateFunc(tk2dUIItem obj)//通过回调处理自己的事件
    {

        // All four buttons go back to z 1 and the clicked one comes to z -1, so only the selection
        // stands out.
        cz1.transform.localPosition = new Vector3(cz1.transform.localPosition.x, cz1.transform.localPosition.y, 1);
        cz2.transform.localPosition = new Vector3(cz2.transform.localPosition.x, cz2.transform.localPosition.y, 1);
        cz3.transform.localPosition = new Vector3(cz3.transform.localPosition.x, cz3.transform.localPosition.y, 1);
        cz4.transform.localPosition = new Vector3(cz4.transform.localPosition.x, cz4.transform.localPosition.y, 1);

        obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, -1);

        if (obj.gameObject == cz1)
        {
            plan = 1;
        }
        if (obj.gameObject == cz2)
        {
            plan = 2;
        }
        if (obj.gameObject == cz3)
        {
            plan = 3;
        }
        if (obj.gameObject == cz4)
        {
            plan = 4;
        }
    }
    /// <summary>
    /// Closes the recharge dialog; time resumes only outside a tutorial page.
    /// </summary>
    private void xiaoshi()
    {
        if (!NewGame)
        {
            Time.timeScale = 1f;
        }
        chongzhi.SetActive(false);
        black.SetActive(false);
        Destroy(chongzhi.GetComponent<WinStyle>());
    }
}
