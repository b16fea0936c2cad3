using UnityEngine;

public class LoadingEff : MonoBehaviour
{

    public float rodSpeed = 0;

    public float zoomSpeed = 0;//放大速度

    public GameObject t1;
    public GameObject t2;

    // Use this for initialization
    void Start()
    {
	
	}
	
	// Update is called once per frame
    void Update()
    {
        
        // 0.016 is a fixed 60 fps frame time, so the spin rate follows frame rate; t1 orbits t2
        // while t2 spins the other way.
        t1.transform.RotateAround(t2.transform.position, Vector3.forward, rodSpeed*0.016f);
        t2.transform.Rotate((-Vector3.forward) * rodSpeed * 0.016f);
    }
}
