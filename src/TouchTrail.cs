using UnityEngine;

public class TouchTrail : MonoBehaviour {
    public GameObject trail;
    public Camera c;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The trail follows only when exactly one finger is down. Otherwise it stays where it is.
        if(Input.touchCount == 1) {
            trail.transform.position = c.ScreenToWorldPoint(Input.touches[0].position);
        }
	}
}
