/*
 * Plays a pop-in animation twice. The object grows from zero to past 1.2 scale, shrinks back to 1,
 * waits two seconds, then restarts from zero on the ready_2 sprite. After the second shrink it
 * sets readyState to 1 on the role's Control and destroys itself. Update steps through the phases
 * using cmd, and the coroutine puts cmd back to 0.
 */
using UnityEngine;
using System.Collections;

public class BasicStartEff : MonoBehaviour {

    int count;
    int cmd;
    

    // Use this for initialization
    void Start()
    {
        Destroy(GameObject.Find("randPoint"));
        cmd = 0;
        transform.localScale = Vector3.zero;

    }

    // Update is called once per frame
    void Update()
    {
        switch (cmd)
        {
            case 0:
                transform.localScale += new Vector3(8 * Time.deltaTime, 8 * Time.deltaTime, 0);
                // At 8 units per second, growing from 0 to past 1.2 takes about 0.15 seconds.
                if (transform.localScale.x > 1.2)
                {
                    cmd = 1;
                }
                break;
            case 1:
                transform.localScale -= new Vector3(8 * Time.deltaTime, 8 * Time.deltaTime, 0);
                if (transform.localScale.x <= 1)
                {
                    count += 1;
                    if (count == 2)
                    {
                        GameObject.Find("role").GetComponent<Control>().readyState = 1;

                        Destroy(gameObject);
                    }


                    // cmd 3 matches no case, so Update idles until waitTimeForPoint resets cmd to
                    // 0.
                    cmd = 3;
                    StartCoroutine("waitTimeForPoint", 2f);
                }
                break;
        }
    }

   IEnumerator waitTimeForPoint(float waitTime)
   {
       yield return new WaitForSeconds(waitTime);
       transform.localScale = Vector3.zero;
       GetComponent<tk2dSprite>().SetSprite("ready_2");
       cmd = 0;
   }   

}
