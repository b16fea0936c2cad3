/*
 * When move is 1, swaps child1's sprite to "yun-3", hides child2, then slides 700 units away from
 * the start x at 200 units per second and back. moveyou picks right-first when true and left-first
 * when false. On return, it restores the "yun-2" sprite, shows child2 and resets move to 0.
 */
using UnityEngine;

public class yunMove : MonoBehaviour
{
    public GameObject child1;
    public GameObject child2;
    public int  move = 0;
    public bool moveyou = false;
    /// <summary>
    /// Start x is captured once, and every 700-unit limit and every return check measures from it.
    /// </summary>
    float oldCoord;

    // Use this for initialization
    void Start()
    {
	oldCoord = transform.position.x;
    }
    
    void FixedUpdate()
    {
	if(move == 1){
	    child1.GetComponent<tk2dSprite>().SetSprite("yun-3");
	    child2.gameObject.SetActive(false);
	    move = 2;
	}else if(move == 2 && moveyou == true){
	    transform.position += new Vector3(200f * Time.deltaTime, 0, 0);
	    if(transform.position.x - oldCoord >= 700){
		move = 3;
		// Flipping moveyou at the turn routes the next frames into the leftward return branch.
		moveyou = false;
	    }
	}else if(move == 3 && moveyou == false){
	    transform.position -= new Vector3(200f * Time.deltaTime, 0, 0);
	    if(transform.position.x <= oldCoord){
		move = 0;
		child1.GetComponent<tk2dSprite>().SetSprite("yun-2");
		child2.gameObject.SetActive(true);
	    }
	}else if(move == 2 && moveyou == false){
	    transform.position -= new Vector3(200f * Time.deltaTime, 0, 0);
	    if(oldCoord - transform.position.x >= 700){
		move = 3;
		// Set true so the rightward return branch runs next.
		moveyou = true;
	    }
	}else if(move == 3 && moveyou == true){
	    transform.position += new Vector3(200f * Time.deltaTime, 0, 0);
	    if(transform.position.x >= oldCoord){
		move = 0;
		child1.GetComponent<tk2dSprite>().SetSprite("yun-2");
		child2.gameObject.SetActive(true);
	    }
	}
    }
}
