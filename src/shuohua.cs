using UnityEngine;
using System.Collections;

/// <summary>
/// Shows its lines one after another through a ResizeUI, each for showTime seconds, then sets
/// isAllEnd.
/// </summary>
public class shuohua : MonoBehaviour {

    public ResizeUI ui;
    public Texture2D[] textures;
    public float showTime = 1;

    public bool isAllEnd = false;

    public void playShuohua() {
        isAllEnd = false;
        StartCoroutine("play");
    }

    IEnumerator play() {
        ui.enabled = true;
        foreach(Texture2D t in textures) {
            ui.uitex = t;
            yield return new WaitForSeconds(showTime);
        }
        ui.enabled = false;
        isAllEnd = true;
    }
}
