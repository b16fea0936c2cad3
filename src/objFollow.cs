/*
 * Moves this object by moveSpeed times the role's local movement since the last sample, for
 * example half of it.
 */
using UnityEngine;

public class objFollow : MonoBehaviour {

	GameObject player;
	Vector3 OldlocalPosition;
	public float moveSpeed = 0.5f;
	Vector3 dir = new Vector3(0,0,0);

	void Start () {
		player = GameObject.Find("role");
		OldlocalPosition = player.transform.localPosition;
	}

	void Update () {
		// At or below zero nothing updates, so the movement from that time is applied in one step
		// once y is positive again.
		if(player.transform.localPosition.y>0){
			dir = player.transform.localPosition - OldlocalPosition;
			Vector3 Cha = dir * moveSpeed;
			OldlocalPosition = player.transform.localPosition;
			transform.localPosition += Cha;
		}
	}
}
