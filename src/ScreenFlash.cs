/*
 * Draws a texture over the GUI and fades its alpha from 1 toward 0 in steps of 0.05 every 0.02
 * seconds once Flash is called. groupRect is given as fractions of the screen; VideoToScreen,
 * invoked one second after Start, converts it to pixels.
 */
using UnityEngine;
using System.Collections;

public class ScreenFlash : MonoBehaviour {

    bool draw = false;

    public Texture2D ttt;

    public Rect groupRect = new Rect();

    float a = 1.0f;

    public void Flash() {
        draw = true;
        StartCoroutine("flash");
    }

    IEnumerator flash() {
        for(float i = 1; i > 0; i-=0.05f) {
            yield return new WaitForSeconds(0.02f);
            a = i;
        }
        draw = false;
    }

	void Start () {
        Invoke("VideoToScreen", 1);
	}
	
	void Update () {
        
    }
    void OnGUI() {
        if(draw) {
            Color color = Color.white;
            color.a = a;
            GUI.color = color;
            GUI.DrawTexture(groupRect, ttt);
        }
    }
    void VideoToScreen() {
            groupRect.width = groupRect.width * Screen.width;
            groupRect.height = groupRect.height * Screen.height;
            groupRect.x = groupRect.x * Screen.width;
            groupRect.y = groupRect.y * Screen.height;
    }
}
