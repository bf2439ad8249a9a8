/*
 * Shows a randomly chosen blood texture at a screen point through the immediate-mode GUI, then
 * fades and stretches it until it destroys its own object. Nothing runs until Play sets the point
 * and picks the texture. After that, Update lowers the alpha and rebuilds the rectangle each
 * frame, and OnGUI draws the texture rotated about its center.
 */
using UnityEngine;

public class BloodToScreen : MonoBehaviour {
    public Texture2D[] blood;

    public float scale;

    public Vector2 screenpoint;

    Vector2 center = Vector2.zero;

    float xs = 1;
    float ys = 1;

    float ca = 1.0f;

    float rand;

    Rect tr = new Rect();

    bool played = false;

    int bi;

	void Start () {
	
	}
	
	void Update () {
        if(!played) {
            return;
        }
        ys += 0.0003f * ys;
        ca -= 0.01f;
        // ca starts at 1 and drops by 0.01 per frame, so the splash lasts about 100 frames.
        if(ca < 0) {
            Destroy(gameObject);
            return;
        }
        logicRect();
	}

    void OnGUI() {
        if(!played) {
            return;
        }
        Color color = Color.gray;
        color.a = ca;
        GUI.color = color;
        GUIUtility.RotateAroundPivot(rand, center);
        GUI.DrawTexture(tr, blood[bi]);
    }

    void logicRect() {
        tr.width = blood[bi].width * scale;
        tr.height = blood[bi].height * scale;
        tr.x = screenpoint.x - tr.width * 0.5f;
        // Screen points count y from the bottom, but GUI rectangles count it from the top, so y is
        // flipped. For example, on a 480-pixel screen, point y 100 and height 60 give 480 - 100 -
        // 30 = 350.
        tr.y = Screen.height - screenpoint.y - tr.height * 0.5f;
        tr.width *= xs;
        tr.height *= ys;
        center.x = tr.x + tr.width * 0.5f;
        center.y = tr.y + tr.height * 0.5f;
    }

    public void Play(Vector2 point) {
        screenpoint = point;
        bi = Random.Range(0, blood.Length);
        played = true;
        logicRect();
        rand = Random.value * 360 - float.Epsilon;
    }
}
