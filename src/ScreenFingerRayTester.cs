/*
 * Sweeps one finger's movement across the screen and reports every tagged RaycastTarget it
 * crosses. For a moving touch, it walks from last frame's position toward the current one in
 * pixelStep steps and casts a camera ray at each step. This way fast swipes do not skip over small
 * colliders.
 */
using UnityEngine;

public class ScreenFingerRayTester : MonoBehaviour {

    public int testFinger = 0;

    public Camera testCamera;

    public string testTag;

    public int pixelStep = 3;

	void Start () {
	
	}
	
	void Update () {
        if(Input.touchCount == 0 || Input.touchCount < testFinger + 1) {
            return;
        }
        if(Input.touches[testFinger].phase == TouchPhase.Moved) {
            Vector2 deltaNormalized = Input.touches[testFinger].deltaPosition.normalized * pixelStep;
            Vector2 starti = Input.touches[testFinger].position - Input.touches[testFinger].deltaPosition; 
            int stepCount = 0;
            // With pixelStep 3 and a 10-pixel move, samples fall at 0, 3, 6 and 9 pixels. The
            // current position becomes the starting sample of the next frame's sweep.
            while((deltaNormalized * stepCount).magnitude < Input.touches[testFinger].deltaPosition.magnitude) {

                Ray ray = testCamera.ScreenPointToRay(starti + deltaNormalized * stepCount);
                RaycastHit hit;

                if(Physics.Raycast(ray, out hit)) {
                    if(hit.collider.gameObject.CompareTag(testTag)) {
                        RaycastTarget rt = hit.collider.GetComponent<RaycastTarget>();
                        if(rt != null) {
                            rt.Hit(hit);
                        }
                    }
                }
                stepCount++;
            }
        }
	}
}
