/*
 * Each frame, casts one ray from the camera through a fixed screen point. If the hit object
 * carries testTag, the hit is passed to its RaycastTarget, which turns the repeated hits into
 * Begin and In events.
 */
using UnityEngine;

public class ScreenPointRayTester : MonoBehaviour {

    public Vector2 testPoint;

    public Camera testCamera;

    public string testTag;

	void Start () {
	
	}
	
	void Update () {
        Ray ray = testCamera.ScreenPointToRay(testPoint);
        RaycastHit hit;

        if(Physics.Raycast(ray, out hit)) {
            if(hit.collider.gameObject.CompareTag(testTag)) {
                RaycastTarget rt = hit.collider.GetComponent<RaycastTarget>();
                if(rt != null) {
                    rt.Hit(hit);
                }
            }
        }
	}
}
