/*
 * Builds one level at scene start and then animates it. Start picks a background and floor sprites
 * from the saved "daguan" value. It then calls showXml, which reads the matching level entry from
 * the "guanka" XML resource and instantiates each listed platform kind at its coordinates. After
 * that, Start scatters items, extra "dan" objects, an optional key and 40 coins placed clear of
 * everything recorded in banzis. FixedUpdate then hides coins outside a fixed camera rectangle,
 * slides and bobs the moving platforms between their start and an offset limit, and, once
 * waitMoment has cleared the rotation flags, turns the flipping and spiked platforms in steps.
 * Platform lists and their parsed coordinate arrays are parallel, so an object's list index
 * selects its start coordinate.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public class PrefabBrick : MonoBehaviour
{
	/// <summary>
	/// Holds the background prefab last loaded by Start, which overwrites any Inspector value when
	/// daguan is "1", "2" or "3".
	/// </summary>
	public GameObject brick;

	/// <summary>
	/// Instance of the background prefab, parented under the "bg" object.
	/// </summary>
	private GameObject wall;

	/// <summary>
	/// Loaded "tiaoban" prefab, reused as the template for plain, split, log and flipping
	/// platforms; showXml sets its sprite once before any copy is made.
	/// </summary>
	private GameObject tiaobans;

	/// <summary>
	/// Most recent plain platform instance; each is named "tiaoban" plus a one-based index so Start
	/// can find specific ones by name.
	/// </summary>
	private GameObject tiaoban;

	private int RandomNub;

	public GameObject target;

	/// <summary>
	/// Separators for the coordinate lists in the XML; because '.' is among them, a value such as
	/// 12.5 would split into two entries, so the lists hold whole numbers.
	/// </summary>
	private char[] delimiterChars = new char[6] { ' ', ',', '.', ':', '\t', '\0' };

	private char[] delimiter = new char[2] { '{', '}' };

	/// <summary>
	/// X lists start as one-element arrays whose only entry is null, which showXml tests to tell
	/// whether a section was read; Split never yields null entries, so a read section always passes
	/// that test. The matching Y arrays start null and must be at least as long as their X arrays.
	/// </summary>
	private string[] xArray = new string[1];

	private string[] yArray;

	private string[] liebanX = new string[1];

	private string[] xianjingY;

	private string[] piaozuoX = new string[1];

	private string[] piaoyouX = new string[1];

	private string[] piaoshangX = new string[1];

	private string[] piaoxiaX = new string[1];

	private string[] fanpingX = new string[1];

	private string[] fanshuX = new string[1];

	private string[] jianpingX = new string[1];

	private string[] jianshuX = new string[1];

	private string[] tanbanX = new string[1];

	private string[] youbanX = new string[1];

	private string[] dianbanX = new string[1];

	private string[] chuansongX = new string[1];

	private string[] duanmuY;

	private string[] hideY;

	private string[] yunzuoX = new string[1];

	private string[] yunyouX = new string[1];

	private string[] hideX = new string[1];

	private string[] duanmuX = new string[1];

	private string[] yunyouY;

	private string[] yunzuoY;

	private string[] chuansongY;

	private string[] dianbanY;

	private string[] tanbanY;

	private string[] youbanY;

	private string[] jianpingY;

	private string[] jianshuY;

	private string[] piaozuoY;

	private string[] piaoyouY;

	private string[] fanpingY;

	private string[] fanshuY;

	private string[] piaoshangY;

	private string[] piaoxiaY;

	private string[] liebanY;

	private string[] xianjingX = new string[1];

	private string[] jinbix;

	private string[] jinbiy;

	/// <summary>
	/// Coordinates of platforms that get an arrow; huojuPref compares them as raw strings against
	/// each platform's own X and Y text.
	/// </summary>
	private string[] huojux = new string[1];

	private string[] huojuy;

	/// <summary>
	/// Horizontal speed, in units per second, of the sideways-moving platforms.
	/// </summary>
	private float moveSpeed = 200f;

	/// <summary>
	/// Vertical speed, in units per second, of the rising and sinking platforms.
	/// </summary>
	private float upspeed = 100f;

	/// <summary>
	/// True while no 90-degree flip is in progress; waitMoment clears it and FixedUpdate sets it
	/// again when a quarter turn finishes.
	/// </summary>
	private bool rotateOver = true;

	/// <summary>
	/// Same role as rotateOver, for the 180-degree turns of the spiked platforms.
	/// </summary>
	private bool rotateOver_JB = true;

	/// <summary>
	/// True when the flipping platforms rest at 0 or 180 degrees and false at 90 or 270; it is
	/// toggled after each finished quarter turn.
	/// </summary>
	public bool pingheng = true;

	/// <summary>
	/// Each motion list holds the instances of one platform kind in the order showXml created them,
	/// so an instance's index matches its entry in the coordinate arrays.
	/// </summary>
	private ArrayList piaozuo = new ArrayList();

	private ArrayList piaoyou = new ArrayList();

	private ArrayList piaoshang = new ArrayList();

	private ArrayList piaoxia = new ArrayList();

	private ArrayList fanping = new ArrayList();

	private ArrayList fanshu = new ArrayList();

	private ArrayList jianping = new ArrayList();

	private ArrayList jianshu = new ArrayList();

	private ArrayList youling = new ArrayList();

	private ArrayList youState = new ArrayList();

	/// <summary>
	/// Every placed object the coin scatter in Start must avoid: platforms, the diamond, the extra
	/// dan objects and the key.
	/// </summary>
	private ArrayList banzis = new ArrayList();

	/// <summary>
	/// Arrow objects created inactive by huojuPref.
	/// </summary>
	public ArrayList huojuArray = new ArrayList();

	/// <summary>
	/// Target angle of the current spike turn, always jianPrevious plus 180.
	/// </summary>
	private float jianNext = 180f;

	/// <summary>
	/// Target angle of the current flip, always fanPrevious plus 90.
	/// </summary>
	private float fanNext = 90f;

	/// <summary>
	/// Cumulative thresholds per luck level (rows 0 to 5, from "xingyun"). A roll below column 0
	/// picks item 0, below column 1 picks item 1, and so on, and a roll at or above column 3 picks
	/// item 4. Row 0 gives items 0 to 4 chances of 40, 30, 10, 10 and 10 percent.
	/// </summary>
	private float[,] daojuPro = new float[6, 4]
	{
		{ 0.4f, 0.7f, 0.8f, 0.9f },
		{ 0.4f, 0.6f, 0.75f, 0.85f },
		{ 0.3f, 0.5f, 0.65f, 0.8f },
		{ 0.25f, 0.45f, 0.6f, 0.8f },
		{ 0.2f, 0.4f, 0.65f, 0.85f },
		{ 0.2f, 0.4f, 0.65f, 0.9f }
	};

	/// <summary>
	/// Diamond position read from the zuanshiX and zuanshiY sections; it stays 0 if a section is
	/// absent.
	/// </summary>
	private float zuanshiX;

	private float zuanshiY;

	private GameObject zuanshi;

	private string xuanguan;

	private string guanka;

	/// <summary>
	/// Shared direction flag for every piaoyou and piaozuo platform: false moves piaoyou right and
	/// piaozuo left, and true reverses both.
	/// </summary>
	private bool moveyou;

	/// <summary>
	/// Shared flag for piaoshang and piaoxia: false moves piaoshang up and piaoxia down, and true
	/// reverses both.
	/// </summary>
	private bool upover;

	/// <summary>
	/// Count of completed quarter turns; its parity sets pingheng.
	/// </summary>
	private int muban;

	public bool jianheng;

	private GameObject beijing;

	public GameObject new4;

	public GameObject new5;

	private Transform role;

	private GameObject huojus;

	/// <summary>
	/// jianCurrent is the angle applied during a spike turn, interpolated from jianPrevious to
	/// jianNext with jianIndex as the step counter.
	/// </summary>
	private float jianCurrent;

	private float jianPrevious;

	private int jianIndex;

	/// <summary>
	/// fanCurrent, fanPrevious and fanIndex play the same roles for the 90-degree flips.
	/// </summary>
	private float fanCurrent;

	private float fanPrevious;

	private int fanIndex;

	private GameObject kulou;

	private GameObject piaobans;

	private GameObject piaoyis;

	private GameObject jianbans;

	private GameObject tanbans;

	private GameObject youbans;

	private GameObject dianbans;

	private GameObject chuansongs;

	private GameObject yunduos;

	private GameObject hides;

	private GameObject xianjings;

	private GameObject baoshi;

	/// <summary>
	/// Coins found by the "coin" tag once, at the end of Start; FixedUpdate culls only these.
	/// </summary>
	private GameObject[] baoshis;

	private string daguan;

	private int fanCount;

	/// <summary>
	/// Order matters here: background and floor come first, then the level keys, then showXml, and
	/// only then the extras. The chapter 1 opening layout finds platforms by the names showXml
	/// gives them, and the coin scatter avoids everything showXml put in banzis.
	/// </summary>
	private void Start()
	{
		daguan = ToolXML.ReadXml("daguan");
		role = GameObject.Find("role").transform;
		target = GameObject.Find("bg");
		// Each known chapter stops the scrolling background and shows its own static one; with int
		// arguments Random.Range(1, 3) returns 1 or 2, so chapter 1 picks between two variants.
		if (daguan == "1")
		{
			GameObject.Find("bg").GetComponent<BgMove>().enabled = false;
			brick = Resources.Load("aijiBG" + Mathf.FloorToInt(Random.Range(1, 3))) as GameObject;
			wall = Object.Instantiate(brick) as GameObject;
			wall.transform.parent = target.transform;
			wall.transform.localPosition = brick.transform.localPosition;
			wall.transform.localScale = Vector3.one;
		}
		else if (daguan == "2")
		{
			GameObject.Find("bg").GetComponent<BgMove>().enabled = false;
			brick = Resources.Load("gubaoBG") as GameObject;
			wall = Object.Instantiate(brick) as GameObject;
			wall.transform.parent = target.transform;
			wall.transform.localPosition = brick.transform.localPosition;
			wall.transform.localScale = Vector3.one;
		}
		else if (daguan == "3")
		{
			GameObject.Find("bg").GetComponent<BgMove>().enabled = false;
			brick = Resources.Load("jinglBG") as GameObject;
			wall = Object.Instantiate(brick) as GameObject;
			wall.transform.parent = target.transform;
			wall.transform.localPosition = brick.transform.localPosition;
			wall.transform.localScale = Vector3.one;
		}
		// Chapters other than 1 retint the eight floor pieces dimian1 to dimian8, each of which
		// must exist for Find to succeed.
		if (daguan != "1")
		{
			for (int n = 1; n < 9; n++)
			{
				GameObject.Find("dimian" + n).GetComponent<tk2dSprite>().SetSprite("diban" + daguan);
			}
		}
		// Both values are read before showXml, which filters level entries by xuanguan and daguan.
		xuanguan = ToolXML.ReadFreeXml()[7];
		GameObject danPrefab = Resources.Load("dan") as GameObject;
		guanka = ToolXML.ReadFreeXml()[6];
		showXml();
		// Level 1 of chapter 1 uses a fixed layout with three dan objects above platforms 7, 11
		// and 12, so that level's XML must list at least 12 plain platforms.
		if (xuanguan == "1" && daguan == "1")
		{
			Vector3 pos7 = GameObject.Find("tiaoban7").transform.position;
			Vector3 pos11 = GameObject.Find("tiaoban11").transform.position;
			Vector3 pos12 = GameObject.Find("tiaoban12").transform.position;
			// Named dan0 to dan2 so the lines below can find them again.
			for (int i = 0; i < 3; i++)
			{
				GameObject dan = Object.Instantiate(danPrefab) as GameObject;
				dan.transform.parent = GameObject.Find("baoshis").transform;
				dan.tag = "dan";
				dan.name = "dan" + i;
			}
			GameObject.Find("dan0").transform.position = pos7 + new Vector3(100f, 80f, 0f);
			GameObject.Find("dan1").transform.position = pos11 + new Vector3(0f, 80f, 0f);
			GameObject.Find("dan2").transform.position = pos12 + new Vector3(0f, 80f, 0f);
			// new4 and new5 are shown and parented to dan0 and to a gem, so each follows its
			// object.
			new4.SetActive(true);
			new5.SetActive(true);
			new4.transform.position = GameObject.Find("dan0").transform.position + new Vector3(200f, 0f, 0f);
			new4.transform.parent = GameObject.Find("dan0").transform;
			baoshi = Object.Instantiate(Resources.Load("jinbi")) as GameObject;
			baoshi.GetComponent<tk2dSpriteAnimator>().playAutomatically = false;
			// Random.Range(1, 5) with ints returns 1 to 4, selecting one of four gem animations.
			baoshi.GetComponent<tk2dSpriteAnimator>().Play("baoshi" + Mathf.Floor(Random.Range(1, 5)));
			baoshi.transform.parent = GameObject.Find("jinbis").transform;
			baoshi.transform.position = new Vector3(new5.transform.position.x + 200f, new5.transform.position.y, 5f);
			baoshi.name = "baoshi0";
			new5.transform.parent = baoshi.transform;
		}
		else
		{
			// Other levels scatter items whose count depends on the saved luck value.
			List<string> daojuNames = new List<string>(new string[5] { "du", "citie", "san", "qiqiu", "dunpai" });
			int index = int.Parse(ToolXML.ReadXml("xingyun"));
			int daojuIndex = 0;
			int daojuCount = 0;
			// Maps luck 0 to 5 onto a count; the loop below runs count plus one times, so luck 3
			// gives four items.
			switch (index)
			{
			case 0:
				daojuCount = 1;
				break;
			case 1:
				daojuCount = 2;
				break;
			case 2:
				daojuCount = 2;
				break;
			case 3:
				daojuCount = 3;
				break;
			case 4:
				daojuCount = 3;
				break;
			case 5:
				daojuCount = 4;
				break;
			}
			for (int j = 0; j <= daojuCount; j++)
			{
				// Example with luck 1: a roll of 0.65 is at least 0.6 and below 0.75, so item 2,
				// "san", is spawned.
				float roll = Random.value;
				if (roll < daojuPro[index, 0])
				{
					daojuIndex = 0;
				}
				else if (roll >= daojuPro[index, 0] && roll < daojuPro[index, 1])
				{
					daojuIndex = 1;
				}
				else if (roll >= daojuPro[index, 1] && roll < daojuPro[index, 2])
				{
					daojuIndex = 2;
				}
				else if (roll >= daojuPro[index, 2] && roll < daojuPro[index, 3])
				{
					daojuIndex = 3;
				}
				else if (roll >= daojuPro[index, 3])
				{
					daojuIndex = 4;
				}
				GameObject daojuPrefab = Resources.Load(daojuNames[daojuIndex]) as GameObject;
				GameObject daoju = Object.Instantiate(daojuPrefab) as GameObject;
				daoju.transform.parent = GameObject.Find("test").transform;
				// Integer Random.Range excludes the upper bound, so x falls in 100 to 1999 and y
				// in 160 to 1499.
				daoju.transform.position = new Vector3(Mathf.FloorToInt(Random.Range(100, 2000)), Mathf.FloorToInt(Random.Range(160, 1500)), 0f);
			}
			// Three more dan objects at random spots; adding them to banzis keeps coins off them.
			for (int d = 0; d < 3; d++)
			{
				GameObject extraDan = Object.Instantiate(danPrefab) as GameObject;
				extraDan.transform.parent = GameObject.Find("baoshis").transform;
				extraDan.tag = "dan";
				extraDan.name = "dan";
				extraDan.transform.position = new Vector3(Random.Range(400, 1813), Random.Range(180, 1800), 4f);
				banzis.Add(extraDan);
			}
			index = int.Parse(xuanguan);
			// The key appears only when the selected level number equals the length of the string
			// ReadXing returns for this chapter.
			if (index.Equals(ToolXML.ReadXing(daguan).Length))
			{
				GameObject key = Object.Instantiate(danPrefab) as GameObject;
				// The dan prefab is reused as a key: its animator is removed so the static "key"
				// sprite stays, and its child sprites are reset to white.
				Object.Destroy(key.GetComponent<tk2dSpriteAnimator>());
				key.GetComponent<tk2dSprite>().SetSprite("key");
				key.GetComponent<tk2dSprite>().scale = Vector3.one;
				Transform keyChild = key.transform.GetChild(0);
				keyChild.GetComponent<tk2dSprite>().color = Color.white;
				foreach (Transform child in keyChild)
				{
					child.GetComponent<tk2dSprite>().color = Color.white;
				}
				key.transform.parent = GameObject.Find("jinbis").transform;
				key.tag = "key";
				key.name = "key";
				key.transform.position = new Vector3(Random.Range(180, 2300), Random.Range(180, 1800), 4f);
				banzis.Add(key);
			}
		}
		// Scatters 40 coins: x is fixed per coin, and only y is redrawn until the spot clears
		// every object in banzis.
		for (int k = 0; k < 40; k++)
		{
			float posX = Random.Range(180, 2300);
			float posY = Random.Range(180, 1800);
			bool overlap;
			do
			{
				overlap = false;
				posY = Random.Range(180, 1800);
				foreach (GameObject banzi in banzis)
				{
					// The test compares local positions with world-space bounds half-sizes,
					// padding vertically by 30. Example: an object at (500, 600) with extents
					// (100, 20) rejects a coin at (550, 630), since 30 < 50 and 50 < 100.
					if (Mathf.Abs(posY - banzi.transform.localPosition.y) < banzi.renderer.bounds.extents.y + 30f && Mathf.Abs(posX - banzi.transform.localPosition.x) < banzi.renderer.bounds.extents.x)
					{
						overlap = true;
						break;
					}
				}
			}
			while (overlap);
			// Each coin plays one of four gem animations and is placed in local coordinates under
			// "jinbis" at depth 5.
			baoshi = Object.Instantiate(Resources.Load("jinbi")) as GameObject;
			baoshi.GetComponent<tk2dSpriteAnimator>().playAutomatically = false;
			baoshi.GetComponent<tk2dSpriteAnimator>().Play("baoshi" + Mathf.Floor(Random.Range(1, 5)));
			baoshi.transform.parent = GameObject.Find("jinbis").transform;
			baoshi.transform.localPosition = new Vector3(posX, posY, 5f);
			baoshi.name = "baoshi";
		}
		zuanshi = GameObject.Find("zuanshi");
		pingheng = true;
		// Collected after all coins exist, so coins created later are not culled by FixedUpdate.
		baoshis = GameObject.FindGameObjectsWithTag("coin");
		// The two-second timer that starts rotations runs only when the level has a flipping or
		// spiked platform.
		if (fanshu.Count > 0 || fanping.Count > 0 || jianshu.Count > 0 || jianping.Count > 0)
		{
			InvokeRepeating("waitMoment", 2f, 2f);
		}
		Resources.UnloadUnusedAssets();
		Application.targetFrameRate = 65;
	}

	/// <summary>
	/// Returns whether a w by h rectangle centred at (x, y) overlaps a 640 by 1024 view centred on
	/// the main camera. With the camera at (320, 512) the view spans 0 to 640 and 0 to 1024. A
	/// 62-wide coin at x 670 has its left edge at 639 and still counts as visible, while at x 702
	/// its left edge of 671 is outside.
	/// </summary>
	public static bool Onconnection(float x, float y, float w, float h)
	{
		Vector3 position = Camera.main.transform.position;
		float left = x - w / 2f;
		float bottom = y - h / 2f;
		float width = w;
		float height = h;
		float camLeft = position.x - 320f;
		float camBottom = position.y - 512f;
		float camWidth = 640f;
		float camHeight = 1024f;
		return left + width > camLeft && left < camLeft + camWidth && bottom + height > camBottom && bottom < camBottom + camHeight;
	}

	/// <summary>
	/// Each physics step culls coins, moves the sliding and bobbing platforms, and advances any
	/// flip or spike turn. The early returns at the end skip only the spike turn, so they must stay
	/// after the other work.
	/// </summary>
	private void FixedUpdate()
	{
		GameObject[] coins = baoshis;
		foreach (GameObject coin in coins)
		{
			// The bool conversion skips coins destroyed since Start.
			if ((bool)coin)
			{
				if (!Onconnection(coin.transform.position.x, coin.transform.position.y, 62f, 62f))
				{
					coin.SetActive(false);
				}
				else
				{
					coin.SetActive(true);
				}
			}
		}
		if (piaoyou.Count > 0)
		{
			// IndexOf gives this platform's position in piaoyou, which matches its entry in
			// piaoyouX; the world x is compared with that XML value and with the value plus 720.
			foreach (GameObject ban in piaoyou)
			{
				if (!moveyou)
				{
					// Inside FixedUpdate, Time.deltaTime is the fixed step, so each step moves
					// moveSpeed times that step.
					ban.transform.position += new Vector3(moveSpeed * Time.deltaTime, 0f, 0f);
					if (ban.transform.position.x > float.Parse(piaoyouX[piaoyou.IndexOf(ban)]) + 720f)
					{
						// Flipping the shared flag here also reverses every piaozuo platform and
						// the piaoyou entries later in this same loop.
						moveyou = true;
					}
				}
				else
				{
					ban.transform.position -= new Vector3(moveSpeed * Time.deltaTime, 0f, 0f);
					if (ban.transform.position.x < float.Parse(piaoyouX[piaoyou.IndexOf(ban)]))
					{
						moveyou = false;
					}
				}
			}
		}
		if (piaozuo.Count > 0)
		{
			// piaozuo has no limit of its own; it changes direction only when the piaoyou loop
			// flips moveyou.
			foreach (GameObject ban in piaozuo)
			{
				if (!moveyou)
				{
					ban.transform.position -= new Vector3(moveSpeed * Time.deltaTime, 0f, 0f);
				}
				else
				{
					ban.transform.position += new Vector3(moveSpeed * Time.deltaTime, 0f, 0f);
				}
			}
		}
		if (piaoshang.Count > 0)
		{
			foreach (GameObject ban in piaoshang)
			{
				// In the rising phase the child turns at 180 degrees per second while the platform
				// climbs until it is 300 above its XML y.
				if (!upover)
				{
					ban.transform.GetChild(0).Rotate(Vector3.back * Time.deltaTime * 180f);
					ban.transform.position += new Vector3(0f, upspeed * Time.deltaTime, 0f);
					if (ban.transform.position.y > float.Parse(piaoshangY[piaoshang.IndexOf(ban)]) + 300f)
					{
						upover = true;
					}
				}
				else
				{
					ban.transform.position -= new Vector3(0f, upspeed * Time.deltaTime, 0f);
					ban.transform.GetChild(0).Rotate(Vector3.forward * Time.deltaTime * 180f);
					if (ban.transform.position.y < float.Parse(piaoshangY[piaoshang.IndexOf(ban)]))
					{
						upover = false;
					}
				}
			}
		}
		// piaoxia mirrors piaoshang through upover and has no limit of its own.
		if (piaoxia.Count > 0)
		{
			foreach (GameObject ban in piaoxia)
			{
				if (!upover)
				{
					ban.transform.position -= new Vector3(0f, upspeed * Time.deltaTime, 0f);
					ban.transform.GetChild(0).Rotate(Vector3.forward * Time.deltaTime * 180f);
				}
				else
				{
					ban.transform.GetChild(0).Rotate(Vector3.back * Time.deltaTime * 180f);
					ban.transform.position += new Vector3(0f, upspeed * Time.deltaTime, 0f);
				}
			}
		}
		if (!rotateOver)
		{
			// The step counter gives t = 0, 0.06, 0.12 and so on. Lerp clamps t at 1, so a flip
			// reaches its target after 18 steps (fanIndex 17, t 1.02).
			fanCurrent = Mathf.Lerp(fanPrevious, fanNext, fanIndex++ * 0.06f);
			if (fanping.Count > 0)
			{
				foreach (GameObject ban in fanping)
				{
					ban.transform.localEulerAngles = new Vector3(0f, 0f, fanCurrent);
				}
			}
			// On completion the next quarter turn starts from the old target; once the angle
			// reaches 350 or more (after the turn to 360), the cycle restarts from 0 to 90.
			if (fanCurrent >= fanNext - 0.5f)
			{
				rotateOver = true;
				fanIndex = 0;
				if (fanCurrent >= 350f)
				{
					fanPrevious = 0f;
				}
				else
				{
					fanPrevious += 90f;
				}
				fanNext = fanPrevious + 90f;
				if (fanping.Count > 0)
				{
					muban++;
					// Starting from muban 0 and pingheng true at 0 degrees, the first finished
					// turn gives muban 1 and false at 90, and the second gives muban 2 and true at
					// 180.
					pingheng = ((muban % 2 == 0) ? true : false);
				}
			}
			// Standing flippers use the same angle offset by 90, matching the 90-degree rotation
			// showXml gave them.
			if (fanshu.Count > 0)
			{
				foreach (GameObject ban in fanshu)
				{
					ban.transform.localEulerAngles = new Vector3(0f, 0f, fanCurrent + 90f);
				}
			}
		}
		// Nothing below runs until waitMoment clears rotateOver_JB.
		if (rotateOver_JB)
		{
			return;
		}
		// Same stepping as the flips but over 180 degrees; it also finishes after 18 steps.
		jianCurrent = Mathf.Lerp(jianPrevious, jianNext, jianIndex++ * 0.06f);
		if (jianshu.Count > 0)
		{
			foreach (GameObject ban in jianshu)
			{
				// In chapter 1 the spiked platforms show the "jianban_2" sprite while turning.
				if (daguan == "1")
				{
					ban.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("jianban_2");
				}
				ban.transform.localEulerAngles = new Vector3(0f, 0f, jianCurrent + 180f);
			}
		}
		if (jianping.Count > 0)
		{
			foreach (GameObject ban in jianping)
			{
				ban.transform.localEulerAngles = new Vector3(0f, 0f, jianCurrent);
				if (daguan == "1")
				{
					ban.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("jianban_2");
				}
			}
		}
		// Returns until the turn is within 0.5 degree of its target.
		if (!(jianCurrent >= jianNext - 0.5f))
		{
			return;
		}
		// On completion in chapter 1, every object tagged "jianci" switches to "jianban_1".
		GameObject[] jiancis = GameObject.FindGameObjectsWithTag("jianci");
		if (daguan == "1")
		{
			foreach (GameObject jianci in jiancis)
			{
				jianci.GetComponent<tk2dSprite>().SetSprite("jianban_1");
			}
		}
		rotateOver_JB = true;
		jianIndex = 0;
		// Turns go from 0 to 180, then from 180 to 360, after which the angle is at least 350 and
		// the next turn starts again from 0.
		if (jianCurrent >= 350f)
		{
			jianPrevious = 0f;
		}
		else
		{
			jianPrevious += 180f;
		}
		jianNext = jianPrevious + 180f;
	}

	/// <summary>
	/// InvokeRepeating calls this every two seconds. Clearing both flags starts one flip and one
	/// spike turn on the following FixedUpdate steps; it has no effect on a turn still running.
	/// </summary>
	private void waitMoment()
	{
		fanCount++;
		rotateOver = false;
		rotateOver_JB = false;
	}

	/// <summary>
	/// Rotates g about z by deltaTime times v degrees while the remaining angle w stays positive
	/// after this step's subtraction, otherwise by the remainder only. Example: with v 90 and
	/// deltaTime 0.02, w 10 leaves 8.2 and turns 1.8 degrees, while w 1 leaves -0.8 and turns 1
	/// degree. w is a value parameter, so the caller must track the remaining angle; w 0 does
	/// nothing.
	/// </summary>
	public void RotateObj(GameObject g, float w, float v)
	{
		if (w != 0f)
		{
			w -= Time.deltaTime * v;
			if (w > 0f)
			{
				g.transform.Rotate(Vector3.forward, Time.deltaTime * v);
			}
			else
			{
				g.transform.Rotate(Vector3.forward, w + Time.deltaTime * v);
			}
		}
	}

	/// <summary>
	/// Finds the level element under the "transforms" root whose id equals xuanguan and whose name
	/// equals daguan. It copies each section's x and y lists into the fields, then instantiates
	/// each platform kind and the diamond. Parsing finishes for the level before any instantiation,
	/// so huojuPref already sees the huoju lists.
	/// </summary>
	public void showXml()
	{
		print(Application.persistentDataPath);
		TextAsset textAsset = Resources.Load("guanka") as TextAsset;
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.Load(new StringReader(textAsset.text));
		XmlNodeList levels = xmlDocument.SelectSingleNode("transforms").ChildNodes;
		foreach (XmlElement level in levels)
		{
			if (!level.GetAttribute("id").Equals(xuanguan) || !level.GetAttribute("name").Equals(daguan))
			{
				continue;
			}
			// Sections are recognised by element name: unknown names are ignored, and a later
			// duplicate section replaces the earlier arrays.
			foreach (XmlElement section in level.ChildNodes)
			{
				if (section.Name == "tiaoban")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							xArray = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							yArray = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "lieban")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							liebanX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							liebanY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "piaozuo")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							piaozuoX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							piaozuoY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "piaoyou")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							piaoyouX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							piaoyouY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "fanping")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							fanpingX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							fanpingY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "fanshu")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							fanshuX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							fanshuY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "piaoshang")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							piaoshangX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							piaoshangY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "piaoxia")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							piaoxiaX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							piaoxiaY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "jianping")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							jianpingX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							jianpingY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "jianshu")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							jianshuX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							jianshuY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "tanban")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							tanbanX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							tanbanY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "youban")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							youbanX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							youbanY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "dianban")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							dianbanX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							dianbanY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "chuansong")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							chuansongX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							chuansongY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "yunyou")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							yunyouX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							yunyouY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "yunzuo")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							yunzuoX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							yunzuoY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "hide")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							hideX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							hideY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "duanmu")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							duanmuX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							duanmuY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "xianjing")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							xianjingX = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							xianjingY = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "huoju")
				{
					foreach (XmlElement coord in section.ChildNodes)
					{
						if (coord.Name == "x")
						{
							huojux = coord.InnerText.Split(delimiterChars);
						}
						if (coord.Name == "y")
						{
							huojuy = coord.InnerText.Split(delimiterChars);
						}
					}
				}
				else if (section.Name == "zuanshiX")
				{
					// Diamond coordinates are single numbers rather than lists.
					zuanshiX = float.Parse(section.InnerText);
				}
				else if (section.Name == "zuanshiY")
				{
					zuanshiY = float.Parse(section.InnerText);
				}
			}
			// Setting the sprite on the loaded prefab before copying means every plain platform
			// copy starts with the chapter's "tiaotai" sprite; the other kinds override it after
			// instantiation.
			tiaobans = Resources.Load("tiaoban") as GameObject;
			huojus = Resources.Load("arrow") as GameObject;
			tiaobans.GetComponent<tk2dSprite>().SetSprite("tiaotai" + daguan);
			// Chapters 1 and 2 load the piaoban, piaoyi, jianban, tanban, youban and dianliu
			// prefabs; chapter 3 loads chuansong, yunduo, hide and xianjing instead.
			if (daguan == "1" || daguan == "2")
			{
				piaobans = Resources.Load("piaoban") as GameObject;
				piaoyis = Resources.Load("piaoyi") as GameObject;
				jianbans = Resources.Load("jianban" + daguan) as GameObject;
				tanbans = Resources.Load("tanban") as GameObject;
				youbans = Resources.Load("youban") as GameObject;
				dianbans = Resources.Load("dianliu") as GameObject;
			}
			else if (daguan == "3")
			{
				chuansongs = Resources.Load("chuansong") as GameObject;
				yunduos = Resources.Load("yunduo") as GameObject;
				hides = Resources.Load("hide") as GameObject;
				xianjings = Resources.Load("xianjing") as GameObject;
			}
			GameObject parent = GameObject.Find("tiaobans");
			// A section is present when the first entry of its X array is no longer null; each X
			// entry pairs with the Y entry at the same index.
			if (xArray[0] != null)
			{
				for (int i = 0; i < xArray.Length; i++)
				{
					tiaoban = Object.Instantiate(tiaobans) as GameObject;
					tiaoban.transform.parent = parent.transform;
					// One-based names such as "tiaoban7" are what Start looks up for the chapter 1
					// opening layout.
					tiaoban.name = "tiaoban" + (i + 1);
					tiaoban.transform.localPosition = new Vector3(float.Parse(xArray[i]), float.Parse(yArray[i]), 5f);
					huojuPref(xArray[i], yArray[i], tiaoban);
					banzis.Add(tiaoban);
				}
			}
			if (liebanX[0] != null)
			{
				for (int i = 0; i < liebanX.Length; i++)
				{
					GameObject ban = Object.Instantiate(tiaobans) as GameObject;
					ban.GetComponent<tk2dSprite>().SetSprite("lieban");
					ban.transform.parent = parent.transform;
					ban.name = "lieban" + (i + 1);
					ban.tag = "lieban";
					ban.transform.localPosition = new Vector3(float.Parse(liebanX[i]), float.Parse(liebanY[i]), 5f);
					huojuPref(liebanX[i], liebanY[i], ban);
					banzis.Add(ban);
				}
			}
			if (duanmuX[0] != null)
			{
				for (int i = 0; i < duanmuX.Length; i++)
				{
					GameObject ban = Object.Instantiate(tiaobans) as GameObject;
					ban.GetComponent<tk2dSprite>().SetSprite("duanmu");
					ban.transform.parent = parent.transform;
					ban.name = "duanmu" + (i + 1);
					ban.tag = "duanmu";
					ban.transform.localPosition = new Vector3(float.Parse(duanmuX[i]), float.Parse(duanmuY[i]), 5f);
					huojuPref(duanmuX[i], duanmuY[i], ban);
					banzis.Add(ban);
				}
			}
			// piaozuo and piaoyou both use the piaoyi prefab; adding each copy to its motion list
			// in order keeps IndexOf aligned with the coordinate arrays.
			if (piaozuoX[0] != null)
			{
				for (int i = 0; i < piaozuoX.Length; i++)
				{
					GameObject ban = Object.Instantiate(piaoyis) as GameObject;
					ban.transform.parent = parent.transform;
					ban.name = "piaozuo" + (i + 1);
					ban.transform.localPosition = new Vector3(float.Parse(piaozuoX[i]), float.Parse(piaozuoY[i]), 5f);
					piaozuo.Add(ban);
					huojuPref(piaozuoX[i], piaozuoY[i], ban);
					banzis.Add(ban);
				}
			}
			if (piaoyouX[0] != null)
			{
				for (int i = 0; i < piaoyouX.Length; i++)
				{
					GameObject ban = Object.Instantiate(piaoyis) as GameObject;
					ban.transform.parent = parent.transform;
					ban.name = "piaoyou" + (i + 1);
					ban.transform.localPosition = new Vector3(float.Parse(piaoyouX[i]), float.Parse(piaoyouY[i]), 5f);
					piaoyou.Add(ban);
					huojuPref(piaoyouX[i], piaoyouY[i], ban);
					banzis.Add(ban);
				}
			}
			if (piaoshangX[0] != null)
			{
				for (int i = 0; i < piaoshangX.Length; i++)
				{
					GameObject ban = Object.Instantiate(piaobans) as GameObject;
					ban.GetComponent<tk2dSprite>().SetSprite("piaoban");
					ban.transform.parent = parent.transform;
					ban.name = "piaoshang" + (i + 1);
					ban.transform.localPosition = new Vector3(float.Parse(piaoshangX[i]), float.Parse(piaoshangY[i]), 5f);
					piaoshang.Add(ban);
					huojuPref(piaoshangX[i], piaoshangY[i], ban);
					banzis.Add(ban);
				}
			}
			if (piaoxiaX[0] != null)
			{
				for (int i = 0; i < piaoxiaX.Length; i++)
				{
					GameObject ban = Object.Instantiate(piaobans) as GameObject;
					ban.GetComponent<tk2dSprite>().SetSprite("piaoban");
					ban.transform.parent = parent.transform;
					ban.name = "piaoxia" + (i + 1);
					ban.transform.localPosition = new Vector3(float.Parse(piaoxiaX[i]), float.Parse(piaoxiaY[i]), 5f);
					piaoxia.Add(ban);
					huojuPref(piaoxiaX[i], piaoxiaY[i], ban);
					banzis.Add(ban);
				}
			}
			if (fanpingX[0] != null)
			{
				GameObject kulouPrefab = Resources.Load("kulou") as GameObject;
				for (int i = 0; i < fanpingX.Length; i++)
				{
					GameObject ban = Object.Instantiate(tiaobans) as GameObject;
					ban.GetComponent<tk2dSprite>().SetSprite("fanban" + daguan);
					ban.transform.parent = parent.transform;
					ban.name = "fanping";
					ban.tag = "fanban";
					ban.transform.localPosition = new Vector3(float.Parse(fanpingX[i]), float.Parse(fanpingY[i]), 5f);
					// In chapter 2 each flipping platform gets a kulou object under "GameObject"
					// at the same x and y, at depth 4.
					if (daguan == "2")
					{
						kulou = Object.Instantiate(kulouPrefab) as GameObject;
						kulou.transform.parent = GameObject.Find("GameObject").transform;
						kulou.transform.localPosition = new Vector3(float.Parse(fanpingX[i]), float.Parse(fanpingY[i]), 4f);
					}
					fanping.Add(ban);
					huojuPref(fanpingX[i], fanpingY[i], ban);
					banzis.Add(ban);
				}
			}
			if (fanshuX[0] != null)
			{
				GameObject kulouPrefab = Resources.Load("kulou") as GameObject;
				for (int i = 0; i < fanshuX.Length; i++)
				{
					GameObject ban = Object.Instantiate(tiaobans) as GameObject;
					ban.GetComponent<tk2dSprite>().SetSprite("fanban" + daguan);
					// Standing flippers start at 90 degrees, the same offset FixedUpdate keeps
					// adding.
					ban.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
					ban.transform.parent = parent.transform;
					ban.name = "fanshu";
					ban.tag = "fanban";
					ban.transform.localPosition = new Vector3(float.Parse(fanshuX[i]), float.Parse(fanshuY[i]), 5f);
					if (daguan == "2")
					{
						kulou = Object.Instantiate(kulouPrefab) as GameObject;
						kulou.transform.parent = GameObject.Find("GameObject").transform;
						kulou.transform.localPosition = new Vector3(float.Parse(fanshuX[i]), float.Parse(fanshuY[i]), 4f);
					}
					fanshu.Add(ban);
					huojuPref(fanshuX[i], fanshuY[i], ban);
					banzis.Add(ban);
				}
			}
			if (jianpingX[0] != null)
			{
				for (int i = 0; i < jianpingX.Length; i++)
				{
					GameObject ban = Object.Instantiate(jianbans) as GameObject;
					ban.transform.parent = parent.transform;
					ban.name = "jianban";
					ban.transform.localPosition = new Vector3(float.Parse(jianpingX[i]), float.Parse(jianpingY[i]), 5f);
					jianping.Add(ban);
					huojuPref(jianpingX[i], jianpingY[i], ban);
					banzis.Add(ban);
				}
			}
			if (jianshuX[0] != null)
			{
				for (int i = 0; i < jianshuX.Length; i++)
				{
					GameObject ban = Object.Instantiate(jianbans) as GameObject;
					// Standing spiked platforms start at 180 degrees, matching the +180 offset in
					// FixedUpdate.
					ban.transform.rotation = Quaternion.Euler(0f, 0f, 180f);
					ban.transform.parent = parent.transform;
					ban.name = "jianban";
					ban.transform.localPosition = new Vector3(float.Parse(jianshuX[i]), float.Parse(jianshuY[i]), 5f);
					jianshu.Add(ban);
					huojuPref(jianshuX[i], jianshuY[i], ban);
					banzis.Add(ban);
				}
			}
			if (tanbanX[0] != null)
			{
				for (int i = 0; i < tanbanX.Length; i++)
				{
					GameObject ban = Object.Instantiate(tanbans) as GameObject;
					ban.transform.parent = parent.transform;
					ban.name = "tanban";
					ban.transform.localPosition = new Vector3(float.Parse(tanbanX[i]), float.Parse(tanbanY[i]), 5f);
					huojuPref(tanbanX[i], tanbanY[i], ban);
					banzis.Add(ban);
				}
			}
			if (youbanX[0] != null)
			{
				for (int i = 0; i < youbanX.Length; i++)
				{
					GameObject ban = Object.Instantiate(youbans) as GameObject;
					ban.transform.parent = parent.transform;
					ban.name = "youban";
					ban.transform.localPosition = new Vector3(float.Parse(youbanX[i]), float.Parse(youbanY[i]), 5f);
					// Shifts the child "tanban-1" left by a random whole amount from 0 to 150.
					float offset = Mathf.FloorToInt(Random.Range(0, 151));
					ban.transform.FindChild("tanban-1").localPosition -= new Vector3(offset, 0f, 0f);
					huojuPref(youbanX[i], youbanY[i], ban);
					banzis.Add(ban);
				}
			}
			if (dianbanX[0] != null)
			{
				for (int i = 0; i < dianbanX.Length; i++)
				{
					GameObject ban = Object.Instantiate(dianbans) as GameObject;
					// These platforms go under "beijing" and get no arrow check.
					ban.transform.parent = GameObject.Find("beijing").transform;
					ban.name = "dianban";
					ban.transform.localPosition = new Vector3(float.Parse(dianbanX[i]), float.Parse(dianbanY[i]), 5f);
					banzis.Add(ban);
				}
			}
			if (daguan == "3")
			{
				if (chuansongX[0] != null)
				{
					// Entries are paired by order: 0 and 1 form pair 1, 2 and 3 form pair 2, and
					// so on. Pair 2 is tinted blue, 3 cyan, 4 red, 5 green and 6 magenta; pair 1
					// and pairs above 6 keep the prefab colour.
					int pairIndex = 0;
					for (int i = 0; i < chuansongX.Length; i++)
					{
						if (i % 2 == 0)
						{
							pairIndex++;
						}
						GameObject ban = Object.Instantiate(chuansongs) as GameObject;
						switch (pairIndex)
						{
						case 2:
							ban.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.blue;
							break;
						case 3:
							ban.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.cyan;
							break;
						case 4:
							ban.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.red;
							break;
						case 5:
							ban.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.green;
							break;
						case 6:
							ban.transform.GetChild(0).GetComponent<tk2dSprite>().color = Color.magenta;
							break;
						}
						ban.transform.parent = parent.transform;
						// Named by list index.
						ban.name = i + string.Empty;
						ban.transform.localPosition = new Vector3(float.Parse(chuansongX[i]), float.Parse(chuansongY[i]), 5f);
						huojuPref(chuansongX[i], chuansongY[i], ban);
						banzis.Add(ban);
					}
				}
				if (yunzuoX[0] != null)
				{
					for (int i = 0; i < yunzuoX.Length; i++)
					{
						GameObject ban = Object.Instantiate(yunduos) as GameObject;
						ban.transform.parent = parent.transform;
						ban.name = "yunzuo";
						ban.transform.localPosition = new Vector3(float.Parse(yunzuoX[i]), float.Parse(yunzuoY[i]), 5f);
						huojuPref(yunzuoX[i], yunzuoY[i], ban);
						banzis.Add(ban);
					}
				}
				if (yunyouX[0] != null)
				{
					for (int i = 0; i < yunyouX.Length; i++)
					{
						GameObject ban = Object.Instantiate(yunduos) as GameObject;
						ban.transform.parent = parent.transform;
						ban.name = "yunyou";
						ban.transform.localPosition = new Vector3(float.Parse(yunyouX[i]), float.Parse(yunyouY[i]), 5f);
						huojuPref(yunyouX[i], yunyouY[i], ban);
						banzis.Add(ban);
					}
				}
				if (hideX[0] != null)
				{
					for (int i = 0; i < hideX.Length; i++)
					{
						GameObject ban = Object.Instantiate(hides) as GameObject;
						ban.transform.parent = parent.transform;
						ban.name = i + string.Empty;
						ban.transform.localPosition = new Vector3(float.Parse(hideX[i]), float.Parse(hideY[i]), 5f);
						huojuPref(hideX[i], hideY[i], ban);
						// Odd entries get sprite "hide-2", lose their child and have their
						// renderer turned off. Even entry i sets its child sprite to "hide-" plus
						// (i + 6) / 2, so i 0, 2 and 4 give "hide-3", "hide-4" and "hide-5".
						if (i % 2 != 0)
						{
							ban.GetComponent<tk2dSprite>().SetSprite("hide-2");
							Object.Destroy(ban.transform.GetChild(0).gameObject);
							ban.renderer.enabled = false;
						}
						else
						{
							ban.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("hide-" + (float)(i + 6) * 0.5f);
						}
						banzis.Add(ban);
					}
				}
			}
			if (xianjingX[0] != null)
			{
				for (int i = 0; i < xianjingX.Length; i++)
				{
					GameObject ban = Object.Instantiate(xianjings) as GameObject;
					ban.transform.parent = parent.transform;
					ban.name = "xianjing" + (i + 1);
					ban.transform.localPosition = new Vector3(float.Parse(xianjingX[i]), float.Parse(xianjingY[i]), 5f);
					huojuPref(xianjingX[i], xianjingY[i], ban);
					banzis.Add(ban);
				}
			}
			// The diamond has no parent when its local position is set, so that is its world
			// position; assigning the parent afterwards keeps it there.
			GameObject diamond = Object.Instantiate(Resources.Load("zuanshi") as GameObject) as GameObject;
			diamond.transform.localPosition = new Vector3(zuanshiX, zuanshiY, 5f);
			diamond.transform.parent = GameObject.Find("zuanshi").transform;
			banzis.Add(diamond);
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Returns at once when no huoju section was read. Otherwise it creates an inactive arrow 150
	/// units above obj for each huoju entry whose X and Y strings exactly equal the platform's own
	/// coordinate strings, and records it in huojuArray. Matching is textual, so "100" and "0100"
	/// differ. If obj is null or destroyed, the arrow stays unparented.
	/// </summary>
	public void huojuPref(string listX, string listY, GameObject obj)
	{
		if (huojux[0] == null)
		{
			return;
		}
		for (int i = 0; i < huojux.Length; i++)
		{
			if (huojux[i] == listX && huojuy[i] == listY)
			{
				GameObject arrow = Object.Instantiate(huojus) as GameObject;
				if ((bool)obj)
				{
					arrow.transform.parent = obj.transform;
				}
				arrow.transform.localPosition = new Vector3(0f, 150f, 0f);
				arrow.SetActive(false);
				huojuArray.Add(arrow);
			}
		}
	}

	/// <summary>
	/// Returns at once unless the element's name equals str; otherwise it splits the x and y
	/// children as showXml does. x and y are value parameters, so the new arrays replace only the
	/// local references and the caller's variables keep their old arrays.
	/// </summary>
	public void iterator(XmlElement xml, string str, string[] x, string[] y)
	{
		if (xml.Name != str)
		{
			return;
		}
		foreach (XmlElement coord in xml.ChildNodes)
		{
			if (coord.Name == "x")
			{
				x = coord.InnerText.Split(delimiterChars);
			}
			if (coord.Name == "y")
			{
				y = coord.InnerText.Split(delimiterChars);
			}
		}
	}

	/// <summary>
	/// Coroutine that only waits waitTime seconds and then ends.
	/// </summary>
	private IEnumerator WaitAndPrint(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
	}
}
