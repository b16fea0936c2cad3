/*
 * Scrolls this background opposite to the camera's frame-to-frame motion, scaled by moveSpeed. It
 * runs in LateUpdate, after every Update has run this frame.
 */
using UnityEngine;

public class BgMove : MonoBehaviour {

    GameObject Player;                        //角色
    float h;
    Vector3 dir = new Vector3(0, 0, 0);    //方向
    Vector3 OldlocalPosition;                 //角色前一刻的位置
    public float moveSpeed = 0.5f;             //角色移动速度控制

    // Use this for initialization
    void Start()
    {
        Player = GameObject.Find("Camera");
        OldlocalPosition = Player.transform.localPosition;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        h = GameObject.Find("GameObject").transform.localScale.x;
        // While the camera is at or below y 0, nothing moves and OldlocalPosition is not
        // refreshed. The first frame back above 0 then applies the whole offset built up
        // meanwhile.
        if (Player.transform.localPosition.y > 0)
        {
            dir = Player.transform.localPosition - OldlocalPosition;
            if (dir.x > 2580 * h & Player.transform.localPosition.x > 2000)
            {
                dir = new Vector3(0, 0, 0);
            }
            //方向*速度 = 移动差
            Vector3 MoveAmount = dir * moveSpeed;
            OldlocalPosition = Player.transform.localPosition;
            transform.localPosition -= MoveAmount;

        }
    }
}
