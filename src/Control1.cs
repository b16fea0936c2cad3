/*
 * Runs a vertical jumping game on one player object. Each frame it reads tilt or keyboard input to
 * move the role sideways, applies gravity to a vertical speed and bounces the role off floor
 * objects. Trigger contacts collect stars, start or reset timed power-ups through coroutines, or,
 * on enemy contact, take up to 25 stars that are then spawned back one per frame as falling
 * visuals. LateUpdate recycles background layers and spawns stars, temporary platforms, power-ups
 * and enemies above the role, choosing what to spawn through refStates from height gaps. While
 * time is stopped and no "stop" object exists, it counts stars down into coins, and a purchase
 * panel credits coins through an Android pay callback.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;

public class Control1 : MonoBehaviour {
	/// <summary>
	/// Ground means the role stands on currentFloor, and Update checks whether it has walked off.
	/// Air means InTheAir moves it by ySpeed each frame.
	/// </summary>
	private enum MoveStatus {Ground, Air};

	//gameObject role.
	public GameObject role;

	public GameObject san;//散

	public GameObject yao;//药

	public GameObject du;//毒

	public GameObject qiu;//求

	public int sanCount;//散使用

	/// <summary>
	/// Counts floor bounces while chiyao is set; InTheAir ends that effect when this reaches 5.
	/// </summary>
	public int yaoCount;//药使用

	public int duCount;//毒使用

	public GameObject chongzhi;

	bool chisan;

	bool chiyao;

	bool chidu;

	bool chiqiu;




	/// <summary>
	/// Vertical speed given when a star or enemy is touched, unless chiqiu is set. Floor bounces
	/// use a fixed 12 instead, and movement per frame is ySpeed*2 units.
	/// </summary>
	private float upSpeed =6.5f;

	/// <summary>
	/// Subtracted from ySpeed on every airborne frame that does not land. While chisan is set,
	/// Update switches it between 0.02 and 0.18, and method_qiu sets it to 0.
	/// </summary>
	private float yGravity =0.18f;

	/// <summary>
	/// Horizontal speed in units per second. method_du negates it and method_qiu cuts it by 20%;
	/// OldMoveSpeed holds the value to restore.
	/// </summary>
	private float moveSpeed =400;

	/// <summary>
	/// Bounceable platforms taken from the children of tiaobans in Start, skipping tempStar1.
	/// InTheAir removes a floor once it has been bounced on, so each floor works only once.
	/// </summary>
	private System.Collections.ArrayList floors;

	/// <summary>
	/// Last floor landed on; Update's Ground branch compares the role's x with this floor's
	/// half-width.
	/// </summary>
	private GameObject currentFloor;

	private float ySpeed;

	private float oldSpeed;

	private float upJumpSpeed;

	private float oldGravity;

	private float OldMoveSpeed;

	private bool spaceFlag;

	private Vector3 screen;

	private MoveStatus moveStatus;

	private float minjie;

	private bool Dir;

	private bool ready;

	public float guanka;

	public bool NewGame;

	public int NewOver;

	private float speed =430;

	private float h;

	private GameObject tanhuang;

	private GameObject xianjing;

	private bool daoju;

	public string yinyue;
	public GameObject huoyan;

	int[] userArr;

	bool sanSound;

	private ArrayList list = new ArrayList();

	private float stayTime = 3;

	private string oldSpriteName;
	
	private GameObject oldBgGround;

	private GameObject oldBg3;

	private GameObject xing;

	private GameObject newbgGround;

	private int BgStates;

	/// <summary>
	/// Selects LateUpdate's spawn action: 0 is stars or a platform, 2 a power-up, 3 an enemy, 1
	/// nothing. The height checks run in that order, so a later match overwrites an earlier one and
	/// enemies win over power-ups, which win over stars.
	/// </summary>
	private int refStates;

	/// <summary>
	/// Ranges from 1 to 6 and is raised by star-count thresholds in OnTriggerEnter. It is used
	/// minus 1 as the column index into probabils, daojus and AIs, which have six columns each.
	/// </summary>
	private int difficulty=1;

	/// <summary>
	/// Height of the next star or platform spawn. It rises by 45 per star or empty step, or by the
	/// platform's height plus 90.
	/// </summary>
	private float starHight;

	private float daojuHight;

	private float AIHight;

	/// <summary>
	/// Height and width of each of the 17 platform prefabs by index. Both arrays must stay aligned
	/// with tempStarsObjs, which is loaded as tempStar0 to tempStar16.
	/// </summary>
	private float[] tempHight={675,315,225,765,405,225,225,225,225,270,360,270,225,225,225,225,225};

	private float[] tempWide={225,405,225,585,225,360,270,270,315,270,405,360,315,225,270,315,225};

	/// <summary>
	/// Row 0 is the platform threshold and row 1 the upper star threshold, one column per
	/// difficulty. Example at difficulty 1: a roll of 0.15 spawns a platform, 0.5 a star and 0.95
	/// nothing.
	/// </summary>
	private float[,] probabils={{0.20f,0.17f,0.14f,0.11f,0.08f,0.05f},{0.9f,0.9f,0.8f,0.7f,0.7f,0.6f}};

	/// <summary>
	/// Per-difficulty chance that a power-up is one of the first four kinds rather than du; at
	/// difficulty 6, du appears half the time.
	/// </summary>
	private float[] daojus={1f,0.9f,0.8f,0.7f,0.6f,0.5f};

	//AI
	private float[] AIs={0f,0.2f,0.3f,0.4f,0.6f,0.8f};

	/// <summary>
	/// Stars currently held. It is shown in starCount, reduced by enemy hits and counted down into
	/// coins once the game has stopped.
	/// </summary>
	private int eatCount;

	private int starSum;

	/// <summary>
	/// Consecutive empty spawn steps; on the fourth empty step in a row, a star is placed anyway.
	/// </summary>
	private int refSpace;

	private float tempStar_x;

	private int condition;

	private int coin=0;

	private int plan=1;

	private AudioClip coinSound;
	
	private AudioClip shoushang;

	private AudioClip duSound;
	
	private AudioClip daojuSound;

	private AudioClip jumpsound;

	private AudioClip Sound_jisuan;

	private tk2dSpriteAnimation anim;

	public GameObject cz1;

	public GameObject cz2;

	public GameObject cz3;

	public GameObject cz4;
	
	private GameObject chiCiTie;
	
	private GameObject chiDunPai;
	
	private float startHight;
	
	private float roleHight;
	
	private float oldHight;

	/// <summary>
	/// Number of stars to spawn back after an enemy hit. Update spawns one per frame at
	/// lostPosition until lostStarNum reaches this value.
	/// </summary>
	private int lostStar;

	private int lostStarNum;

	private Vector3 lostPosition;

	private GameObject tempStars;

	/// <summary>
	/// Ensures the coin total is saved only once during the end-of-game countdown.
	/// </summary>
	bool updateCoinOver;

	bool citie;

	bool dunpai;

	private GameObject bgGrounds;

	private GameObject daojuPay;

	int payMoney;

	public GameObject userdun;

	public GameObject black;

	private GameObject starCount;

	private GameObject[] tempStarsObjs;

	// Use this for initialization
	void Start () {
		// Clips and prefabs are loaded from Resources by name; a missing asset leaves its field
		// null.
		coinSound = Resources.Load("coinSound") as AudioClip;
		shoushang = Resources.Load("shoushang") as AudioClip;
		duSound = Resources.Load("duSound") as AudioClip;
		daojuSound = Resources.Load("daojuSound") as AudioClip;
		jumpsound = Resources.Load("jumpsound") as AudioClip;
		Sound_jisuan = Resources.Load("Sound_jisuan") as AudioClip;

		tempStars = Resources.Load("tempStar") as GameObject;

		anim = Resources.Load("DaojuSpriteAnimation",typeof(tk2dSpriteAnimation)) as tk2dSpriteAnimation;

		// Seventeen entries, matching the lengths of tempHight and tempWide.
		tempStarsObjs = new GameObject[17];

		for(int i=0;i<tempStarsObjs.Length;i++){
			tempStarsObjs[i]=Resources.Load("tempStar"+i) as GameObject;
		}

		bgGrounds = GameObject.Find("bgGrounds");
		//game init time.timescale == 1
		Time.timeScale = 1;

		// Every purchase button reports to MyDelegateFunc, which records the chosen plan.
		cz1.GetComponent<tk2dUIItem>().OnClickUIItem+=MyDelegateFunc;    
		cz2.GetComponent<tk2dUIItem>().OnClickUIItem+=MyDelegateFunc;    
		cz3.GetComponent<tk2dUIItem>().OnClickUIItem+=MyDelegateFunc;    
		cz4.GetComponent<tk2dUIItem>().OnClickUIItem+=MyDelegateFunc;

		yinyue=ToolXML.ReadXml("sound");

		if(yinyue!="0"){

			tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute=false;
		}else{
			tk2dUIAudioManager.Instance.GetComponent<AudioSource>().mute=true;
		}

		if(GameObject.Find("GameSound") && !GameObject.Find("GameSound").GetComponent<AudioSource>().isPlaying && yinyue!="0" && Time.timeScale!=0){
				GameObject.Find("GameSound").GetComponent<AudioSource>().Play();
		}

		moveStatus = MoveStatus.Air;
		floors = new ArrayList();
		GameObject tiaobans = GameObject.Find("tiaobans");
		foreach(Transform t in tiaobans.transform){
			if(t.name!="tempStar1"){
				floors.Add(t.gameObject);
			}
		}
		// Indexes 5 and 6 are parsed as floats and index 8 is read, so the array needs at least
		// nine entries. Those two fields must be numeric, or float.Parse throws.
		string[] num=ToolXML.ReadFreeXml();

		minjie=float.Parse(num[5]);
		guanka=float.Parse(num[6]);
		string tempPass=num[8];
	
		if(guanka<1){
			NewOver=1;
		}

		oldSpeed = upSpeed;
		oldGravity = yGravity;
		upJumpSpeed = upSpeed + 4;
		OldMoveSpeed = moveSpeed;
		// The camera's x scale is reused as the x scale of every cloned background layer.
		h = GameObject.Find("Camera").transform.localScale.x;

		oldBgGround = GameObject.Find("bgGround");

		oldBg3 = GameObject.Find("bgz");	

		xing = Resources.Load("xing") as GameObject;

		//start Hight
		startHight = transform.position.y;
		starCount = GameObject.Find ("starCount");


		Resources.UnloadUnusedAssets();

		Application.targetFrameRate=60;
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing happens until NewGame is set and time is not paused.
		if(NewGame&&Time.timeScale!=0){



		spaceFlag = false;
		if(Input.GetKey(KeyCode.Space)){
			spaceFlag = true;
		}
		ReadLeftOrRight();
		if(moveStatus == MoveStatus.Ground){
			float currentX = role.transform.localPosition.x;
			// Moving farther than the floor's half-width from its centre drops the role back into
			// Air.
			if(Mathf.Abs(currentX - currentFloor.transform.localPosition.x) > currentFloor.GetComponent<Renderer>().bounds.extents.x){
				moveStatus = MoveStatus.Air;
			}
		}else if(moveStatus == MoveStatus.Air) {
			// With chisan set, gravity is low only while falling, so the descent slows while the
			// ascent stays normal.
			if (chisan == true) {

				if (ySpeed<= 0){
					yGravity = 0.02f;
					san.SetActive(true);
					san.GetComponent<AudioSource>().clip=Resources.Load("sanSound") as AudioClip;
				} else {
					san.SetActive(false);
					yGravity = 0.18f;
				}
			}

			if (chiyao == true){
				yao.transform.Rotate(Vector3.forward * Time.deltaTime * 360);
				// While rising under chiyao, a star3 object is spawned every frame under rightDir,
				// 60 units below the role.
				if (ySpeed >0)
				{
				GameObject tempyao = Resources.Load("star3") as GameObject;
				GameObject yaosp = Instantiate(tempyao) as GameObject;
				yaosp.transform.parent = GameObject.Find("rightDir").transform;
				yaosp.transform.position = GameObject.Find("role").transform.position-new Vector3(0,60,-1);
				}
			}

			InTheAir();
		}

		// At most one lost star is spawned per frame. Its collider is disabled so it cannot be
		// collected again; lostStar 25 therefore takes 25 frames.
		if(lostStar>0){

			GameObject temp=Instantiate(tempStars) as GameObject;
			temp.GetComponent<BoxCollider>().enabled=false;
			temp.tag=null;
			temp.GetComponent<tk2dSpriteAnimator>().Play("star"+Mathf.FloorToInt(Random.Range(1,6)));
			temp.transform.localScale=new Vector3(.5f,.5f,.5f);
			temp.transform.position=lostPosition;

			temp.AddComponent<starMove>();

			lostStarNum++;
			if(lostStarNum>=lostStar){
				lostStar=0;
			}

		}

		}

	}

	/// <summary>
	/// Moves the given transform toward this object by a fraction 5*deltaTime of the gap in x and
	/// y, keeping z. At 60 fps that is about 8% per frame, so the pull slows as the gap closes.
	/// </summary>
	void Move(Transform jibinTransform){
		float sp1_y = transform.position.y;
		float sp2_y = jibinTransform.position.y;
		float sp1_x = transform.position.x;
		float sp2_x = jibinTransform.position.x;
		sp2_y = Mathf.Lerp(sp2_y,sp1_y,5*Time.deltaTime);

		sp2_x = Mathf.Lerp(sp2_x,sp1_x,5*Time.deltaTime);

		Vector3 _jibinTransform=jibinTransform.position;
		_jibinTransform.y=sp2_y;
		_jibinTransform.x=sp2_x;
		jibinTransform.position=_jibinTransform;
	}
	
	void ReadLeftOrRight () {
		// Tilt x is bucketed: above 0.25 becomes 0.5, 0.1 to 0.25 becomes 0.45, and 0.05 to 0.1
		// becomes 0.3, all mirrored for negatives. Anything smaller falls in the 0.05 dead zone.
		// Example: a raw 0.3 becomes 0.5, giving a translate of 400*dt*0.5*2 = 400*dt.
		if(Application.platform == RuntimePlatform.Android){
		float ax = Input.acceleration.x;
			if(ax > 0.25f){
			ax = 0.5f;
		}else if(ax < -0.25f){
			ax = -0.5f;
		}else if(ax > 0.1f && ax <= 0.25f){
			ax = 0.45f;
		}else if(ax < -0.1f && ax >= -0.25f){
			ax = -0.45f;
		}else if(ax > 0.05f){
			ax = 0.3f;
		}else if(ax < -0.05f){
			ax = -0.3f;
		}
		if(ax > 0.05f){
			role.transform.Translate(-moveSpeed*Time.smoothDeltaTime*ax*2, 0, 0);
			transform.rotation=Quaternion.Euler(0,180,0);
			
			Dir=true;
		}else if(ax < -0.05f){
			role.transform.Translate(moveSpeed*Time.smoothDeltaTime*ax*2, 0, 0);
			transform.rotation=Quaternion.Euler(0,0,0);
			Dir=false;
		}else{
			role.transform.Translate(0, 0, 0);
		}
		}else{
		// Desktop path: the keys move at full moveSpeed with no scaling and set the facing through
		// eulerAngles.
		if(Input.GetKey(KeyCode.A)){
			role.transform.Translate(-moveSpeed*Time.smoothDeltaTime, 0, 0);
			transform.eulerAngles=new Vector3(0,0,0);

			Dir=false;
		}
		if(Input.GetKey(KeyCode.D)){
			role.transform.Translate(-moveSpeed*Time.smoothDeltaTime, 0, 0);
			transform.eulerAngles=new Vector3(0,180,0);
			Dir=true;
		}
		}
	}

	/// <summary>
	/// Acts on the collider's tag: star, AI, qiu, san, du, citie or dunpai.
	/// </summary>
	void  OnTriggerEnter(Collider collider){
		if (collider.tag == "star")
		{
			// The collider is disabled first so the star cannot trigger again while jinbiDong
			// plays; the star is destroyed only when that animation completes.
			collider.enabled=false;


			eatCount=eatCount+1;

			starCount.GetComponent<tk2dTextMesh>().text=eatCount.ToString();
			starCount.GetComponent<tk2dTextMesh>().maxChars=eatCount.ToString().Length;
			starCount.GetComponent<tk2dTextMesh>().Commit();

			// Difficulty changes only when eatCount lands exactly on 50, 100, 200, 300 or 500.
			// Regaining a threshold after an enemy hit sets the same level again.
			switch(eatCount){
			case 50:difficulty=2;
				break;
			case 100:difficulty=3;
				break;
			case 200:difficulty=4;
				break;
			case 300:difficulty=5;
				break;
			case 500:difficulty=6;
				break;
				
			}


			moveStatus = MoveStatus.Air;

			// While chiqiu holds a fixed rise, touching a star does not replace ySpeed.
			if(chiqiu==false){
				ySpeed = upSpeed;
			}

			gameObject.GetComponent<tk2dSpriteAnimator>().Stop();
			if(!chiyao){
				gameObject.GetComponent<tk2dSpriteAnimator>().Play("jump");
			}else{
				gameObject.GetComponent<tk2dSpriteAnimator>().Play("jump2");
			}

			tk2dSpriteAnimator temp=collider.GetComponent<tk2dSpriteAnimator>();

			temp.Library=anim;
			temp.Play("jinbiDong");

			
			tk2dUIAudioManager.Instance.Play(coinSound);
			temp.AnimationCompleted=((tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)=>{
				Destroy(collider.gameObject);
			});
			
		}else if(collider.tag == "AI"){
			//收到攻击音效
			

			if(dunpai==false){

				tk2dUIAudioManager.Instance.Play(shoushang);
				
				collider.enabled=false;
				
				if(chiqiu==false){
					ySpeed = upSpeed;
				}
				
				lostPosition=collider.transform.position;
				
				Destroy(collider.gameObject);

				// Example: 40 stars leave 15 and queue 25 to spawn back; 10 stars leave 0 and
				// queue 10.
				if(eatCount>=25){
					eatCount=eatCount-25;
					lostStar=25;
				}else{
					lostStar=eatCount;
					eatCount=0;
				}
				lostStarNum=0;

				GameObject starCount=GameObject.Find("starCount");
				starCount.GetComponent<tk2dTextMesh>().text=eatCount.ToString();
				starCount.GetComponent<tk2dTextMesh>().maxChars=eatCount.ToString().Length;
				starCount.GetComponent<tk2dTextMesh>().Commit();
			}else{
				// With dunpai active, the enemy is removed with no sound and no star loss.
				collider.enabled=false;
				if(chiqiu==false){
					ySpeed = upSpeed;
				}
				
				Destroy(collider.gameObject);
			}
		}else if(collider.tag == "qiu"){
			Destroy(collider.gameObject);
			method_qiu();
		}else if(collider.tag == "san"){
			Destroy(collider.gameObject);
			method_san();
		}else if(collider.tag == "du"){
			//点击吃毒音效
			tk2dUIAudioManager.Instance.Play(duSound);
			Destroy(collider.gameObject);
			method_du();
		}else if(collider.tag == "citie"){
			// Stopping the coroutine by name first means a second citie pickup restarts the
			// 8-second timer instead of stacking, and the previous attached object is destroyed.
			StopCoroutine("WaitCitie");

			if(chiCiTie){
				Destroy(chiCiTie);
			}
			//点击道具音效
			collider.enabled=false;
			tk2dUIAudioManager.Instance.Play(daojuSound);
			// The picked-up object becomes the attached indicator and is parented to this object
			// so it follows the player.
			chiCiTie=collider.gameObject;

			chiCiTie.GetComponent<tk2dSpriteAnimator>().Play("ChiCiTie");
			chiCiTie.transform.position=new Vector3(transform.position.x,transform.position.y,transform.position.z);
			chiCiTie.transform.parent=transform;
			citie=true;
			StartCoroutine("WaitCitie",8f);
		}else if(collider.tag == "dunpai"){

			// As with citie, a new dunpai pickup restarts its 8-second timer.
			StopCoroutine("WaitDunPai");

			collider.enabled=false;
			Destroy(collider.gameObject);
			tk2dUIAudioManager.Instance.Play(daojuSound);
			dunpai=true;
			userdun.SetActive(true);
			StartCoroutine("WaitDunPai",8f);
		}
	}

	/// <summary>
	/// Ends the citie effect: destroys the indicator and clears citie, so LateUpdate stops pulling
	/// stars.
	/// </summary>
	IEnumerator WaitCitie(float waitTime){

		yield return  new WaitForSeconds(waitTime);
		
		Destroy(chiCiTie);
		citie=false;
		
	}

	IEnumerator WaitDunPai(float waitTime){
		
		yield return  new WaitForSeconds(waitTime);
		
		
		userdun.SetActive(false);
		dunpai=false;
		
	}

	/// <summary>
	/// Moves the role by ySpeed*2, and only while falling tests each floor for a landing. The role
	/// must overlap the floor horizontally, with 40 units trimmed from the floor's half-width, and
	/// the role's bottom must lie within the floor's half-height of its centre. A landing snaps the
	/// role onto the floor top and sets ySpeed to 12 for an automatic bounce, so gravity is skipped
	/// that frame.
	/// </summary>
	void InTheAir() {
		role.transform.Translate(0,ySpeed*2,0);
		if(ySpeed <= 0){
			float floorY;
			foreach(GameObject floor in floors){
				float distance_x = Mathf.Abs(role.transform.localPosition.x-floor.transform.localPosition.x);
				if(distance_x - role.GetComponent<Renderer>().bounds.extents.x < (floor.GetComponent<Renderer>().bounds.extents.x-40)){
					floorY = role.transform.localPosition.y - role.GetComponent<Renderer>().bounds.extents.y;
					float floorTopY = floor.transform.localPosition.y + floor.GetComponent<Renderer>().bounds.extents.y;
					if(Mathf.Abs(floorY-floor.transform.localPosition.y)<=floor.GetComponent<Renderer>().bounds.extents.y){
						moveStatus = MoveStatus.Ground;
						
					}
					if(moveStatus == MoveStatus.Ground){
						role.transform.localPosition = new Vector3(role.transform.localPosition.x,floorTopY+role.GetComponent<Renderer>().bounds.extents.y,role.transform.localPosition.z);
						ySpeed = 0;
						currentFloor = floor;
						moveStatus = MoveStatus.Air;
						tk2dUIAudioManager.Instance.Play(jumpsound);
						ySpeed=12;
						

						// The method returns right after removing the floor, so the foreach does
						// not continue over the changed list.
						floors.Remove(floor);
						if(chiyao == true){
							yaoCount=yaoCount+1;
							// After five counted bounces, the chiyao effect ends and upSpeed
							// returns to its saved value.
							if(yaoCount==5){
								chiyao = false;
								yao.SetActive(false);
								upSpeed = oldSpeed;
								daoju=false;
							}
						}
						gameObject.GetComponent<tk2dSpriteAnimator>().Stop();
						if(!chiyao){
							gameObject.GetComponent<tk2dSpriteAnimator>().Play("jump");
						}else{
							gameObject.GetComponent<tk2dSpriteAnimator>().Play("jump2");
						}
						
						return;
					}
				}
			}
		}
		ySpeed -= yGravity;
	}

	/// <summary>
	/// The countdown runs only while time is stopped and no "stop" object exists. It first saves
	/// eatCount/15 coins once, using integer division, so 160 stars save 10.
	/// </summary>
	void LateUpdate(){
		if (Time.timeScale == 0 && !GameObject.Find("stop")) {

			if(eatCount>0){
				if(!updateCoinOver){
					ToolXML.UpdateXml("jinbi",Mathf.FloorToInt(eatCount/15));
					updateCoinOver=true;
				}

				// Step size depends on what remains. Up to 150 it counts 1 per frame with a coin
				// every 15, from 1500 up it counts 150 per frame for 10 coins, and in between 15
				// per frame for 1 coin. Example: 1530 becomes 1380, then the count continues in
				// steps of 15.
				if (eatCount <= 150) {
					eatCount=eatCount-1;
					tk2dUIAudioManager.Instance.Play(Sound_jisuan);
					if ((eatCount+1)%15==0) {
						coin= coin+1;
					}
				} else if (eatCount >= 1500) {
					eatCount=eatCount-150;
					
					coin=coin+10;
					tk2dUIAudioManager.Instance.Play(Sound_jisuan);
				} else {
					eatCount=eatCount-15;
					coin=coin+1;
					tk2dUIAudioManager.Instance.Play(Sound_jisuan);
				}
				GameObject.Find("text1").GetComponent<tk2dTextMesh>().text=eatCount.ToString();
				GameObject.Find("text1").GetComponent<tk2dTextMesh>().maxChars=eatCount.ToString().Length;
				GameObject.Find("text1").GetComponent<tk2dTextMesh>().Commit();
				GameObject.Find("text2").GetComponent<tk2dTextMesh>().text = coin.ToString();
				GameObject.Find("text2").GetComponent<tk2dTextMesh>().maxChars=coin.ToString().Length;
				GameObject.Find("text2").GetComponent<tk2dTextMesh>().Commit();
			}else{
				tk2dUIAudioManager.Instance.GetComponent<AudioSource>().Stop();
			}
		}


	
		// A new ground layer is cloned 1000 units above the newest one when the role comes within
		// 512 units of its bg child, with at most four kept. Otherwise the oldest child is
		// destroyed while more than three exist.
		Transform bg4=oldBgGround.transform.FindChild("bg");

		if(Mathf.Abs(role.transform.position.y - (bg4.position.y))<512 && bgGrounds.transform.childCount<4){

			newbgGround = Instantiate(oldBgGround)as GameObject;
			BgStates++;
			newbgGround.name="bgGround";
			newbgGround.transform.position=oldBgGround.transform.position+new Vector3(0,1000,0);
			
			newbgGround.transform.localScale=new Vector3(h,1,1);
			
			newbgGround.transform.parent=bgGrounds.transform;
			
			
			oldBgGround=newbgGround;
		}else{
			if(bgGrounds.transform.childCount>3){
				Destroy(bgGrounds.transform.GetChild(0).gameObject);
			}
		}


		Transform bg2=oldBg3.transform;

		// Upper layers are cloned 2048 units higher with a random sprite from bg3-1 to bg3-5. Each
		// variant sets its own BgMove speed, and variant 3 also shifts x to 200; every new layer
		// also spawns a liuxing object.
		if(bg2.position.y-role.transform.position.y<512 && (GameObject.Find("bg3").transform.childCount<3)){
			GameObject bg3 = Instantiate(oldBg3)as GameObject;

			bg3.name="bgz";
			bg3.transform.position=oldBg3.transform.position+new Vector3(0,2048,0);
			Vector3 transform3=bg3.transform.localPosition;
			float bgRun=Mathf.Floor(Random.Range(1,6));
			bg3.GetComponent<tk2dSprite>().SetSprite("bg3-"+bgRun);
			if(bgRun==4){
				bg3.GetComponent<BgMove>().moveSpeed=0.8f;
			}else if(bgRun==5){
				bg3.GetComponent<BgMove>().moveSpeed=0.05f;
			}else if(bgRun==2){
				bg3.GetComponent<BgMove>().moveSpeed=0.36f;
			}else if(bgRun==3){
				bg3.GetComponent<BgMove>().moveSpeed=0.36f;
				bg3.transform.localPosition=new Vector3(200,transform3.y,transform3.z);
			}else{
				bg3.GetComponent<BgMove>().moveSpeed=0.14f;
			}
			bg3.transform.localScale=new Vector3(h,1,1);
			bg3.transform.parent=GameObject.Find("bg3").transform;
			
			oldBg3=bg3;


			//流星
			GameObject liuxing=Instantiate(xing)as GameObject;
			liuxing.name="liuxing";
			liuxing.transform.parent =GameObject.Find("liuxing1").transform;

			liuxing.transform.position=new Vector3(-400,transform.position.y+1500,xing.transform.position.z);
			// Random.Range with int arguments returns 1 or 2 here, so the sprite is bg1 or bg2.
			liuxing.GetComponent<tk2dSprite>().SetSprite("bg"+Mathf.Floor(Random.Range (1,3)));
		}else{
			if(GameObject.Find("bg3").transform.childCount>2){
				Destroy(GameObject.Find("bg3").transform.FindChild("bgz").gameObject);
			}
		}

		//随机生成代码

		//星星和临时板的随机生成
		if(refStates==0){
			float ran=Random.value;
			if(ran<=probabils[0,difficulty-1]){
				//临时版
				int ran_star=Mathf.FloorToInt(Random.Range(0,17));

				GameObject temp=Instantiate(tempStarsObjs[ran_star]) as GameObject;
				// The int overload returns -1 or 0, which is mapped to the left or right side.
				float temp_x=Random.Range(-1,1);
				if (temp_x>=0) {
					temp_x=1;
				}else{
					temp_x=-1;
				}

				// Pushes the platform against one edge: for width 225, (585-225)/2 = 180, so x is
				// -90 plus or minus 180.
				tempStar_x=(585-tempWide[ran_star])*temp_x/2;

				temp.transform.position=new Vector3(-90+tempStar_x,starHight,0);
				temp.transform.parent=GameObject.Find("stars").transform;
				starHight+=tempHight[ran_star]+90;
				refSpace=0;
			}else if(ran<=probabils[1,difficulty-1] && ran>probabils[0,difficulty-1]){
				//星星
				GameObject temp=Instantiate(tempStars) as GameObject;

				if(Random.value>probabils[1,difficulty-1]){
					temp.transform.localScale=new Vector3(.5f,.5f,.5f);
				}
				
				temp.GetComponent<tk2dSpriteAnimator>().Play("star"+Mathf.FloorToInt(Random.Range(1,6)));
				
				temp.transform.position=new Vector3((float)Random.Range(-300,300),starHight,0);
				temp.transform.parent=GameObject.Find("stars").transform;
				starHight+=45;
				refSpace=0;
			}else{
				//nothing
				starHight+=45;
				refSpace++;
				if(refSpace>=4){
					GameObject temp=Instantiate(tempStars) as GameObject;
					temp.GetComponent<tk2dSpriteAnimator>().Play("star"+Mathf.FloorToInt(Random.Range(1,6)));
					temp.transform.position=new Vector3((float)Random.Range(-300,300),starHight,0);
					temp.transform.parent=GameObject.Find("stars").transform;
					starHight+=45;
					refSpace=0;
				}
			}

		//道具随机生成
		}else if(refStates==2){
			// Power-ups are spaced 2048 units apart in height, and at most one is spawned per step
			// before refStates returns to 1.
			daojuHight+=2048;
			List<string> daojusPng=new List<string>(){"qiqiu","san","dunpai","citie","du"};

			int randY;

			// Random.Range(0,4) with ints gives 0 to 3, so du, at index 4, comes only from the
			// else branch.
			if(Random.value<daojus[difficulty-1]){
				randY=Mathf.FloorToInt(Random.Range(0,4));
			}else{
				randY=4;
			}



			GameObject temp=Resources.Load(daojusPng[randY]) as GameObject;
			GameObject temps=Instantiate(temp)as GameObject;

			temps.transform.parent=GameObject.Find("daojus").transform;
			temps.transform.position=new Vector3((float)Mathf.FloorToInt(Random.Range(-300,300)),daojuHight,-1f);
			refStates=1;
		//AI随机生成
		}else if(refStates==3){
			// Enemy slots are 1024 units apart, and each slot is filled with the AIs chance for
			// the current difficulty.
			AIHight+=1024;

			if(Random.value<AIs[difficulty-1]){

				GameObject ai= Instantiate(tempStars) as GameObject;
				
				ai.GetComponent<tk2dSpriteAnimator>().Play("AI");
				ai.name="AI";
				ai.tag="AI";
				ai.transform.position=new Vector3((float)Random.Range(-300,300),AIHight,-2);
				ai.transform.parent=GameObject.Find("AIs").transform;
			}
			refStates=1;
		}

		//星星和临时版生成
		if(starHight-transform.position.y>2048){
			refStates=1;
		}else if(starHight-transform.position.y<1024){
			refStates=0;
		}

		//道具判断
		if(daojuHight-transform.position.y<2048){
			refStates=2;
		}

		//AI判断
		if(AIHight-transform.position.y<1024){
			refStates=3;
		}

		// Stars more than 600 below the player are destroyed. While citie is set, stars within 300
		// are pulled in by Move.
		GameObject[] stars=GameObject.FindGameObjectsWithTag("star");
		foreach(GameObject star in stars){

			if(citie && star && Vector3.Distance(transform.position,star.transform.position)<300 ){
				Move(star.transform);
			}
			if(transform.position.y-star.transform.position.y>600){
				Destroy(star);
			}
		}

		
		//判断道具的位置

		foreach(Transform i in GameObject.Find("daojus").transform){
			// Power-ups more than 600 below the player are destroyed.
			if(transform.position.y-i.transform.position.y>600){
				Destroy(i.gameObject);
			}

			System.GC.Collect();
		
		}
	}

	/// <summary>
	/// daojuClear sets daoju to false, so the guard below always passes. Each pickup therefore
	/// replaces whatever timed effect was running.
	/// </summary>
	void method_san() {
		daojuClear();
		if (daoju == false) {
			daoju = true;
			sanSound=true;
			chisan = true;
			StartCoroutine("WaitSan", 10f);
		}
	}

	void method_du() {
		daojuClear();
		
		if (daoju == false) {
			daoju = true;
			tk2dUIAudioManager.Instance.Play(duSound);
			chidu = true;
			// The negated speed reverses the direction of tilt and key movement until WaitDu or
			// daojuClear restores it.
			moveSpeed = -moveSpeed;
			du.SetActive(true);
			StartCoroutine("WaitDu", 10f);
		}
	}

	/// <summary>
	/// Stops the three effect timers by name and restores speed, jump and gravity from the values
	/// saved in Start. It leaves citie and dunpai alone, since those run on their own timers.
	/// </summary>
	void daojuClear(){
		StopCoroutine("WaitDu");
		StopCoroutine("WaitSan");
		StopCoroutine("WaitQiu");

		
		chiqiu = false;
		
		daoju = false;
		chisan = false;
		chiyao = false;
		chidu = false;
		qiu.SetActive(false);
		san.SetActive(false);
		du.SetActive(false);
		yao.SetActive(false);
		moveSpeed = OldMoveSpeed;
		upSpeed = oldSpeed;
		yGravity = oldGravity;

	}

	void method_qiu() {
		daojuClear();
		daoju = true;
		chiqiu = true;
		qiu.SetActive(true);
		// Example: 400 becomes 320. Zero gravity with ySpeed 8 gives a steady rise of 16 units per
		// frame until WaitQiu ends after 8 seconds.
		moveSpeed = moveSpeed - (moveSpeed * 0.2f);
		ySpeed = 8;
		yGravity = 0f;

		StartCoroutine("WaitQiu", 8f);
	}

	void quitPay(){
		daojuPay.SetActive(false);
	}

	IEnumerator WaitDu(float waitTime){
		yield return  new WaitForSeconds(waitTime);
		chidu = false;
		daoju = false;
		du.SetActive(false);
		moveSpeed = OldMoveSpeed;
	}

	IEnumerator WaitSan(float waitTime){
		yield return  new WaitForSeconds(waitTime);
		chisan = false;
		san.SetActive(false);
		yGravity = oldGravity;
		daoju = false;

	}

	IEnumerator WaitQiu(float waitTime){
		yield return new WaitForSeconds(waitTime);
		daoju = false;
		chiqiu = false;
		yGravity =oldGravity;
		qiu.SetActive(false);
		moveSpeed = OldMoveSpeed;

	}

	/// <summary>
	/// Ends the huoyan effect by hiding it and restoring gravity and upSpeed.
	/// </summary>
	IEnumerator WaitHuoyan(float waitTime){
		yield return new WaitForSeconds(waitTime);
		daoju = false;
		yGravity =oldGravity;
		huoyan.SetActive(false);
		upSpeed = oldSpeed;
		
	}
	 /// <summary>
	 /// Plans 1 to 4 credit 200, 450, 700 or 1000 coins; any other p indexes outside the array and
	 /// throws. The panel is closed afterwards.
	 /// </summary>
	 void addGold(int p){
		int[] arr;
		arr=new int[]{200,450,700,1000};
		ToolXML.UpdateXml("jinbi",arr[p-1]);
		chongzhi.SetActive(false);
		Destroy(chongzhi.GetComponent<WinStyle>());
	}

	/// <summary>
	/// Sends the pay code for the selected plan to AndroidTool, naming this object and the result
	/// method so the reply is delivered to result.
	/// </summary>
	void Submit(){
		//___________________________联网充值

		string[] paycode=new string[]{
			"YOUR_PAYCODE_1",
			"YOUR_PAYCODE_2",
			"YOUR_PAYCODE_3",
			"YOUR_PAYCODE_4"
		};


		if (plan != 0) {
			AndroidTool.GetInstance.pay(paycode[plan-1],gameObject.name
             ,"result");
		}
	}

	/// <summary>
	/// Only the reply "T" credits coins; any reply closes the panel.
	/// </summary>
	void  result(string msg){
				if(msg.Equals("T")){
					addGold(plan);
				}
				xiaoshi();

			}

	/// <summary>
	/// All four buttons are pushed back to z 1 and the clicked one is brought forward to -0.1 to
	/// mark it as selected, then its 1-based plan number is stored.
	/// </summary>
	public void MyDelegateFunc(tk2dUIItem obj) {  
	    
		cz1.transform.localPosition=new Vector3(cz1.transform.localPosition.x,cz1.transform.localPosition.y,1);
		cz2.transform.localPosition=new Vector3(cz2.transform.localPosition.x,cz2.transform.localPosition.y,1);
		cz3.transform.localPosition=new Vector3(cz3.transform.localPosition.x,cz3.transform.localPosition.y,1);
		cz4.transform.localPosition=new Vector3(cz4.transform.localPosition.x,cz4.transform.localPosition.y,1);
		
		obj.transform.localPosition=new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,-0.1f);
		if(obj.gameObject==cz1){
				plan=1;
		}
		if(obj.gameObject==cz2){
			plan=2;
		}
		if(obj.gameObject==cz3){
			plan=3;
		}
		if(obj.gameObject==cz4){
			plan=4;
		}
	}

	/// <summary>
	/// Hides the purchase panel and removes its WinStyle component.
	/// </summary>
	void xiaoshi(){


		chongzhi.SetActive(false);
		Destroy(chongzhi.GetComponent<WinStyle>());
	}
}
