/*
 * Handles this object's trigger contacts: coins, power-ups, hazards, eggs, keys, arrow markers and
 * the level-ending gem, each picked by the other collider's tag in the trigger coroutine. Start
 * reads saved values to size the magnet and shield durations and to work out a global level
 * number, and it gathers the coins under "jinbis" for the magnet. LateUpdate then runs the effects
 * that the trigger turns on through shared flags: the magnet pull, the gem's growth into the
 * results screen, and the popup sprite's animation. Timed effects end in small coroutines that
 * clear those flags.
 */
using UnityEngine;
using System.Collections;

public class Gold_Scrip : MonoBehaviour {
	/// <summary>
	/// Holds every child of "jinbis" at start. Entries may be destroyed later, so the magnet loop
	/// checks each one before using it.
	/// </summary>
	private ArrayList floors;
	private bool citie = false;
	private GameObject ChiCiTie;
	private bool dunpai;
	private GameObject ChiDunPai;
	private float rate = 0.01f;
	public Transform target;
	private GameObject zuanshi;
	private GameObject zuanshixing;
	public GameObject jiesuan;
	public GameObject zanting;
	public GameObject shoushang;
	private int hurtState;
	public int jinbiCount;
	private string[] arr;
	private bool upZuanshi;
	private int xuanguan;
	public int dan;
	private string guanka;
	private int daguan;
	private tk2dTextMesh timeText;
	public GameObject userdun;
	public GameObject baoshis;
	private AudioClip coinSound;
	private AudioClip daojuSound;
	private AudioClip Sound_dan;
	private AudioClip dusound;
	private AudioClip hurtSound;
	private Transform time;
	public int citieTime;
	public int hudunTime;
	private ArrayList huojus;
	/// <summary>
	/// Every running WaitBlow shares this count, so overlapping bursts count toward the same limit
	/// of 15.
	/// </summary>
	int blowCount;

	void Start () {
		time = GameObject.Find("time").transform;
		coinSound = Resources.Load("coinSound") as AudioClip;
		daojuSound = Resources.Load("daojuSound") as AudioClip;
		Sound_dan = Resources.Load("Sound_dan") as AudioClip;
		dusound = Resources.Load("duSound") as AudioClip;
		hurtSound = Resources.Load("shoushang") as AudioClip;
		Time.timeScale = 1;
		floors = new ArrayList ();
		GameObject jinbis = GameObject.Find ("jinbis");
		foreach (Transform o in jinbis.transform) {
			floors.Add(o.gameObject);
		}

		arr = ToolXML.ReadFreeXml ();
		// Saved values are doubled into extra seconds on top of a base of five. For example,
		// arr[2] of 3 makes the magnet last 5 + 6 = 11 seconds.
		citieTime = int.Parse (arr [2]) * 2;
		hudunTime = int.Parse (arr [1]) * 2;
		zuanshi = GameObject.Find ("zuanshi");
		baoshis = Resources.Load("baoshi") as GameObject;
		xuanguan = int.Parse (arr [7]);
		guanka = arr [6];
		daguan = int.Parse(ToolXML.ReadXml ("daguan"));
		// Each group holds 25 levels, so level 4 becomes 29 in group 2 and 54 in group 3. The
		// results screen uses this number to spot the last level of a group.
		if(daguan==2){
			xuanguan = 25+xuanguan;
		}else if(daguan==3){
			xuanguan = 50+xuanguan;
		}
		huojus = GameObject.Find ("beijing").GetComponent<PrefabBrick> ().huojuArray;
	}
	/// <summary>
	/// Each frame this pulls the coin's x and y by a fraction of 3·deltaTime of the remaining gap
	/// and leaves z alone, so the coin eases in and slows as it arrives. At 60 fps that is 5% of
	/// the gap per frame.
	/// </summary>
	void Move(Transform jibinTransform){
		float candyY = transform.position.y;
		float jibinY = jibinTransform.position.y;
		float candyX = transform.position.x;
		float jibinX= jibinTransform.position.x;
		jibinY = Mathf.Lerp(jibinY,candyY,3*Time.deltaTime);
		jibinX = Mathf.Lerp(jibinX,candyX,3*Time.deltaTime);
		Vector3 jibin = jibinTransform.position;
		jibin.y = jibinY;
		jibin.x = jibinX;
		jibinTransform.position = jibin;
	}
	void LateUpdate() {
		if(citie){
			foreach(GameObject jibin in floors){
				// Only coins within 300 units are pulled. Destroyed coins test false and are
				// skipped.
				if(jibin && Vector3.Distance(transform.position,jibin.transform.position)<300){
					Move (jibin.transform);
				}
			}

		}
		// The growth is per frame, not per deltaTime, so it keeps running after the gem pickup
		// sets timeScale to 0. A scale of 1 needs 100 frames of 0.03 to reach 4.
		if(upZuanshi){
			zanting.SetActive(false);
			zuanshixing.transform.localScale+=new Vector3(0.03f,0.03f,0);
			if(zuanshixing.transform.localScale.x>=4){
				jiesuan.SetActive(true);
				// Levels 25, 50 and 75 end a group, so the next-level button is hidden on them.
				if(xuanguan%25==0){
					GameObject.Find("next").SetActive(false);
				}
				GameObject.Find("jieguo").GetComponent<tk2dSprite>().SetSprite("j_5");
				upZuanshi = false;
				Destroy(zuanshi);
			}
		}
		// The popup sprite cycles through three states: 1 grows with accelerating speed, 2 shrinks
		// back to exactly 1 and resets the speed, 3 drifts upward until the pickup handler resets
		// the state to 0.
		if (hurtState == 1) {
			// Starting at scale 1, steps of 0.01, 0.02, … pass 1.5 after ten frames at about 1.55.
			// The shrink phase then reuses the grown step of 0.11.
			shoushang.transform.localScale+=new Vector3(1,1,1)*rate;
			rate=rate+0.01f;
			if(shoushang.transform.localScale.x>1.5f){
				hurtState = 2;
			}
		} else if (hurtState == 3) {
			shoushang.transform.Translate(Vector3.up*Time.deltaTime*100);
		}else if (hurtState == 2) {
			shoushang.transform.localScale-=new Vector3(1,1,1)*rate;
			if(shoushang.transform.localScale.x<1){
				shoushang.transform.localScale = new Vector3(1,1,1);
				hurtState = 3;
				rate = 0.01f;
			}
		}
	}



	/// <summary>
	/// Unity runs this trigger handler as a coroutine. Branches that yield keep their state across
	/// frames, while each new contact starts a fresh run.
	/// </summary>
	IEnumerator OnTriggerEnter(Collider collider){
		if(collider.tag == "coin"){
			// Disabling the collider first stops the same coin from triggering again during its
			// one-second animation.
			collider.enabled=false;
			tk2dUIAudioManager.Instance.Play(coinSound);
			if(collider.name =="jinbi"){
				collider.gameObject.GetComponent<tk2dSpriteAnimator>().Play("jinbiDong");
				StopCoroutine("WaitAndPrint");
				yield return StartCoroutine(WaitAndPrint(1f));
				// The coin may already be gone after the wait, and then it is not counted.
				if(collider.gameObject){
					Destroy(collider.gameObject);
					jinbiCount+=1;
				}
			}else{
			
				int addTime = time.GetComponent<timeUi>().addTime;
				if(time.localScale.x>0){
					// This shrinks the bar by its own width divided by 60 + 5·addTime: a sixtieth
					// with addTime 0, a seventieth with addTime 2.
					time.localScale-=new Vector3(time.localScale.x/(60+addTime*5),0,0);
				}
				shoushang.SetActive(true);
				Destroy(collider.gameObject);
				// Destroy only takes effect at the end of the frame, so the animator can still be
				// read here for the fragment sprite.
				string colliderName = collider.GetComponent<tk2dSpriteAnimator>().CurrentClip.name;
				StartCoroutine("WaitBlow", colliderName);
				shoushang.GetComponent<tk2dSprite>().SetSprite("addTime");
				hurtState = 1;
				shoushang.transform.position = transform.position+new Vector3(0,50,-1);
				StopCoroutine("WaitAndPrint");
				yield return StartCoroutine("WaitAndPrint", 2f);
				hurtState = 0;
				shoushang.SetActive(false);
			}
		}else if (collider.tag == "citie") {
			// A new magnet restarts the timer and replaces any magnet still attached to the
			// target.
			StopCoroutine("WaitCitie");
			if(ChiCiTie){
				Destroy(ChiCiTie);
			}
			collider.enabled=false;
			tk2dUIAudioManager.Instance.Play(daojuSound);
			ChiCiTie = collider.gameObject;
			ChiCiTie.GetComponent<tk2dSpriteAnimator>().Play("ChiCiTie");
			ChiCiTie.transform.position = new Vector3(target.position.x,target.position.y,target.position.z);
			ChiCiTie.transform.parent=target;
			citie=true;
			StartCoroutine("WaitCitie", 5f+citieTime);
		}else if (collider.tag == "dunpai") {
			StopCoroutine("WaitDunPai");
			collider.enabled=false;
			Destroy(collider.gameObject);
			tk2dUIAudioManager.Instance.Play(daojuSound);
			userdun.SetActive(true);
			dunpai=true;
			StartCoroutine("WaitDunPai", 5f+hudunTime);
		}else if (collider.tag == "zuanshi") {
			collider.enabled=false;
			tk2dUIAudioManager.Instance.Play(Resources.Load("zuanshiSound") as AudioClip);
			collider.gameObject.GetComponent<tk2dSpriteAnimator>().enabled=true;
			upZuanshi = true;
			zuanshixing = collider.gameObject;
			GameObject.Find("bag").SetActive(false);
			// This freezes gameplay. LateUpdate still runs, which lets the gem growth finish.
			Time.timeScale = 0;
			// The saved "guanka" value is raised only when the global level is exactly one past
			// it.
			if (xuanguan == int.Parse (guanka) + 1) {
				ToolXML.UpdateXml ("guanka", 1);
			} 
			// The eggs found are the level's stars: a new level adds them, a replay keeps the best.
			int level = int.Parse (arr [7]);
			ToolXML.UpdateXing (arr [8], dan, level == ToolXML.ReadXing (arr [8]).Length ? "add" : "update", level);
		
		}else if (collider.tag == "jianci") {
			// Spikes hurt only without the shield and only when the role's ySpeed is zero or
			// negative.
			if(!dunpai&&GameObject.Find("role").GetComponent<Control>().ySpeed<=0){
				tk2dUIAudioManager.Instance.Play(hurtSound);
				int addTime = time.GetComponent<timeUi>().addTime;
				// A hit grows the bar by five times what a coin removes: 5/60 of its width with
				// addTime 0.
				time.localScale+=new Vector3(time.localScale.x*5/(60+addTime*5),0,0);
				hurtState = 1;
				shoushang.SetActive(true);
				shoushang.GetComponent<tk2dSprite>().SetSprite("shoushang");
				shoushang.transform.position = transform.position+new Vector3(0,50,-1);
				StopCoroutine("WaitAndPrint");
				yield return StartCoroutine("WaitAndPrint", 2f);
				hurtState = 0;
				shoushang.SetActive(false);
			}
		}else if (collider.tag == "dian") {
			if(!dunpai){
				tk2dUIAudioManager.Instance.Play(hurtSound);
				int addTime = time.GetComponent<timeUi>().addTime;
				time.localScale+=new Vector3(time.localScale.x*5/(60+addTime*5),0,0);
				hurtState = 1;
				shoushang.SetActive(true);
				shoushang.GetComponent<tk2dSprite>().SetSprite("shoushang");
				shoushang.transform.position = transform.position+new Vector3(0,50,-1);
				StopCoroutine("WaitAndPrint");
				yield return StartCoroutine("WaitAndPrint", 2f);
				hurtState = 0;
				shoushang.SetActive(false);
			}
		}else if (collider.tag == "qiu") {
			Destroy(collider.gameObject);
			transform.GetComponent<Control>().method_qiu();
		}else if (collider.tag == "san") {
			Destroy(collider.gameObject);
			transform.GetComponent<Control>().method_san();
		}else if (collider.tag == "du"){
			tk2dUIAudioManager.Instance.Play(dusound);
			Destroy(collider.gameObject);
			transform.GetComponent<Control>().method_du();
		}else if (collider.tag == "dan") {
			tk2dUIAudioManager.Instance.Play(Sound_dan);
			dan+=1;
			jinbiCount+=5;
			Destroy(collider.gameObject);
			// An empty name makes WaitBlow pick random fragment sprites.
			StartCoroutine("WaitBlow",string.Empty);
			shoushang.SetActive(true);
			shoushang.GetComponent<tk2dSprite>().SetSprite("jiaqian");
			hurtState = 1;
			shoushang.transform.position = transform.position+new Vector3(0,50,-1);
			StopCoroutine("WaitAndPrint");
			yield return StartCoroutine("WaitAndPrint", 2f);
			hurtState = 0;
			shoushang.SetActive(false);
		}else if (collider.tag == "key") {
			tk2dUIAudioManager.Instance.Play(Sound_dan);
			time.GetComponent<timeUi>().PayPass();
			Destroy(collider.gameObject);
		}else if (collider.tag == "arrow") {
			collider.gameObject.SetActive(false);
			if(collider.transform.parent.name == "tiaoban6"){
				target.GetComponent<Control>().NewOver = 3;
			}
			// IndexOf returns -1 for an arrow that is not in the list, and then the first entry is
			// the one shown.
			int index=huojus.IndexOf(collider.gameObject);
			if(index+1<huojus.Count){
				GameObject huoju = huojus[index+1] as GameObject;
				huoju.SetActive(true);
			}

		}

	}
	//爆炸块
	IEnumerator WaitBlow(string name){
		// Spawns one fragment per frame until the shared count reaches 15, then resets the count
		// for the next burst.
		while(blowCount<15){
			blowCount++;
			GameObject suipian = (GameObject)Instantiate(baoshis);
			if(name!=string.Empty){
				suipian.GetComponent<tk2dSprite>().SetSprite(name);
			}else{
				// Random.Range with int arguments excludes the top value, giving sprite numbers 1
				// to 5.
				suipian.GetComponent<tk2dSprite>().SetSprite("caizhi-"+Mathf.Floor(Random.Range(1, 6)));
			}
			suipian.AddComponent<baoshiMove>();
			// Here collider is the component's own collider, not the one that was touched, so
			// fragments appear at this object's position.
			suipian.transform.position = collider.transform.position;
			yield return 0;
		}
		blowCount = 0;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so this wait does not advance while timeScale is 0.
	/// </summary>
	IEnumerator WaitCitie(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		Destroy(ChiCiTie);
		citie=false;
	}
	IEnumerator WaitDunPai(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		userdun.SetActive(false);
		dunpai=false;
	}

	/// <summary>
	/// This is only a delay. Trigger branches yield on it to keep the popup visible for a while
	/// before hiding it.
	/// </summary>
	IEnumerator WaitAndPrint(float waitTime) {
		yield return new WaitForSeconds(waitTime);
	}

}
