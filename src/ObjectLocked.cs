/*
 * Moves the main camera through an intro, then follows a target. While no "startEffect" object
 * exists, the target's Control.findJewel value picks the phase. At 0 the camera pans to the gem;
 * at 1 it holds there until WaitStay sets 2; at 2 it pans back and sets 3. Any later value makes
 * this object follow the target, with x clamped and a y that only rises above a threshold, while
 * the target's x wraps around at the edges.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Camera-Control/Object Locked")]
public class ObjectLocked : MonoBehaviour
{
	
	
	public float distance = 10.0f;
	public float height = 5.0f;	
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public Transform target;
	public Vector2 offext=new Vector2(0,-100f);
	private Vector3 vCamera;
	private float h;
	private float new2_x;
	/// <summary>
	/// This is the frame step for the pans. Each pan frame adds 2 (once for x, once for y), and it
	/// resets to 1 when a pan ends.
	/// </summary>
	private float curryTime=1;
	private Camera camera;
	private Vector3 ICamera;
	private Transform zuanshi;
	void Start () {
		// A value of -1 is SleepTimeout.NeverSleep, which keeps the screen on.
		Screen.sleepTimeout = -1;
		camera = Camera.main;
		// Both pans start or end at this recorded camera position.
		ICamera.x = camera.transform.position.x;
		ICamera.y = camera.transform.position.y;
		ICamera.z = camera.transform.position.z;
		zuanshi = GameObject.FindWithTag("zuanshi").transform;
	}
	/// <summary>
	/// Shows the Control's new2 object 90 units left of the gem and pulls the gem to local z -250
	/// for the wait. Afterwards it hides new2 and returns the gem to z 0.
	/// </summary>
	IEnumerator WaitMoment(float waitTime) {
		target.GetComponent<Control>().new2.SetActive(true);
		GameObject new2 = GameObject.Find("role").GetComponent<Control>().new2;
		new2.transform.position = new Vector3(zuanshi.transform.position.x-90,new2.transform.position.y,new2.transform.position.z);
		zuanshi.localPosition = new Vector3(zuanshi.localPosition.x,zuanshi.localPosition.y,-250);
		yield return new WaitForSeconds(waitTime);
		target.GetComponent<Control>().new2.SetActive(false);
		zuanshi.localPosition = new Vector3(zuanshi.localPosition.x,zuanshi.localPosition.y,0);
	}
	IEnumerator WaitStay(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		target.GetComponent<Control>().findJewel=2;
	}
	void LateUpdate() {
		if(!GameObject.Find("startEffect")){
			if(target.GetComponent<Control>().findJewel == 0){

				// x uses t = n·0.01 and y uses (n+1)·0.01, so y reaches t = 1 when curryTime hits
				// 100, on the 50th frame.
				camera.transform.position = new Vector3(Mathf.Lerp(ICamera.x, zuanshi.position.x,curryTime++*0.01f),
				                                        Mathf.Lerp(ICamera.y,zuanshi.position.y,curryTime++*0.01f),
				                                        ICamera.z);
				// Lerp clamps t at 1, so the position reaches the gem once t passes 1, up to the
				// rounding of the blend.
				if(Mathf.Approximately(camera.transform.position.y, zuanshi.position.y)){
					target.GetComponent<Control>().findJewel=1;
					curryTime=1;
					// findJewel stays 1 for two seconds, and the camera is not moved during that
					// time.
					StartCoroutine("WaitStay", 2f);
				}
			}else{
				if(target.GetComponent<Control>().findJewel == 1){
					return;
				}else if(target.GetComponent<Control>().findJewel == 2){
					camera.transform.position = new Vector3(Mathf.Lerp(zuanshi.position.x,ICamera.x,curryTime++*0.01f),
					                                        Mathf.Lerp(zuanshi.position.y,ICamera.y,curryTime++*0.01f),
					                                        ICamera.z);
					if(Mathf.Approximately(camera.transform.position.y, ICamera.y)){
						curryTime=1;
						target.GetComponent<Control>().findJewel=3;
						GameObject.Find("role").GetComponent<Control>().readys.SetActive(true);
					}
				}else{
					if(!target){
						return;
					}
					Vector3 wantedPosition = target.localPosition;
					// The target wraps around: past 2460 it jumps to -120, and below -120 it jumps
					// to 2440. Its local y is kept and z is set to 1.
					if(wantedPosition.x>2460f){
						target.transform.localPosition = new Vector3(-120, target.transform.localPosition.y, 1);
					}else if(wantedPosition.x<-120){
						target.transform.localPosition = new Vector3(2440, target.transform.localPosition.y, 1);
					}else if(wantedPosition.x<=200){
						wantedPosition.x = 200;
					}else if(wantedPosition.x>=2100){
						wantedPosition.x = 2100;
					}
					// The camera y stays at offext.y until the target's world y passes 510, then
					// follows it. At y 610 with the default offext this gives -100 + 100 = 0.
					if(target.position.y<510){
						wantedPosition.y = offext.y;
					}else{
						wantedPosition.y = offext.y+target.position.y-510;
					}
					
					// Pushes the position back along z by distance, 10 units with the default
					// value.
					wantedPosition -= Vector3.forward*distance;
					// This phase moves this object, while the two pans move Camera.main.
					transform.position = wantedPosition;
				}
			}
		}
	}
}
