using UnityEngine;

/// <summary>
/// While beginShow is set, its renderers show; the first touch that begins hides them and clears
/// beginShow.
/// </summary>
public class TapTostart : MonoBehaviour {

    public bool beginShow = false;

    bool showing = false;

    void Update() {
        if(beginShow != showing) {
            showing = beginShow;
            SetRenderer(showing);
            return;
        }
        if(!beginShow) {
            return;
        }
        for(int i = 0; i < Input.touchCount; i++) {
            if(Input.touches[i].phase == TouchPhase.Began) {
                beginShow = false;
                showing = false;
                SetRenderer(false);
                break;
            }
        }
    }

    void SetRenderer(bool enable) {
        Renderer[] rs = GetComponentsInChildren<Renderer>(false);

        foreach(Renderer r in rs) {
            r.enabled = enable;
        }
    }
}
