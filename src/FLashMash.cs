using UnityEngine;

public class FLashMash : MonoBehaviour {

    public Material mtr;

    public Color a;

    public Color b;

    public float dt;

    float progress = 0.0f;

    bool dir = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // progress ping-pongs between 0 and 1 by dt per frame, so a dt of 0.05 takes 20 frames per
        // sweep. Color.Lerp clamps, so overshooting either end is harmless.
        if(dir) {
            progress += dt;
            mtr.color = Color.Lerp(a, b, progress);
            if(progress >= 1.0f) {
                dir = false;
            }
        } else {
            progress -= dt;
            mtr.color = Color.Lerp(a, b, progress);
            if(progress <= 0.0f) {
                dir = true;
            }
        }
	}
}
