/*
 * Plays a scripted fly-in. The target is shown and moved from start to perspeekpoint, then toward
 * speekpoint with small offsets along the camera's up direction. After that a speech sequence
 * runs, the screen flashes and the target is hidden again. PlayFly starts the coroutine, and
 * callers poll isEnd to learn when it has finished.
 */
using UnityEngine;
using System.Collections;

public class FlyToPointPlayer : MonoBehaviour {

    public Transform start;
    public Transform perspeekpoint;
    public Transform speekpoint;
    public GameObject target;
    public Transform head;

    public Animation anime;

    public shuohua shuo;

    public string aname;
    public string ganame;
    public string gfname;

    Vector3 _start;

    bool end = false;

    /// <summary>
    /// Reading isEnd clears the flag, so only the first read after the sequence finishes returns
    /// true.
    /// </summary>
    public bool isEnd {
        get {
            if(end) {
                end = false;
                return true;
            }
            return false;
        }
    }

    public ScreenFlash sf;

	void Start () {
	
	}
    public void PlayFly() {
        end = false;
        _start = start.position;
        SetRenderer(target, true);
        head.localPosition = Vector3.zero;
        head.localEulerAngles = new Vector3(270f, 0, 0);
        StartCoroutine("fly");
    }

    IEnumerator fly() {
        anime.Play(aname);
        // i grows by 0.05 every 0.02 seconds. Rounding can leave the last value short of 1, which
        // is why the target is set exactly onto the point after the loop.
        for(float i = 0; i <= 1.0f; i+= 0.05f) {
            target.transform.position = Vector3.Lerp(_start, perspeekpoint.position, i);
            head.transform.LookAt(perspeekpoint, Camera.mainCamera.transform.rotation * Vector3.up);
            yield return new WaitForSeconds(0.02f);
        }
        target.transform.position = perspeekpoint.position;
        head.transform.LookAt(Camera.mainCamera.transform, Camera.mainCamera.transform.rotation * Vector3.up * 0.5f);
        float ii = 0;
        anime.Play(ganame);
        
        // Steps of 0.2 move the target toward a point 0.3 units above speekpoint along the
        // camera's up direction.
        for(ii = 0; ii <= 1.0f; ii+=0.2f) {
            target.transform.position = Vector3.Lerp(perspeekpoint.position, speekpoint.position + Camera.mainCamera.transform.rotation * Vector3.up * 0.3f, ii);
            yield return new WaitForSeconds(0.02f);
        }
        head.transform.LookAt(Camera.mainCamera.transform, Camera.mainCamera.transform.rotation * Vector3.up);
        // ii starts from the value that ended the rising loop, just above 1. Because Vector3.Lerp
        // clamps, the first steps hold the target at the raised point; counting down by 0.1 then
        // settles it onto speekpoint.
        for(; ii >= 0; ii -= 0.1f) {
            target.transform.position = Vector3.Lerp(speekpoint.position, speekpoint.position + Camera.mainCamera.transform.rotation * Vector3.up * 0.3f, ii);
            yield return new WaitForSeconds(0.02f);
        }
        anime.CrossFade(aname);
        yield return new WaitForSeconds(0.8f);
        shuo.playShuohua();
        // Checks every 0.5 seconds until shuo reports that all speech has finished.
        while(!shuo.isAllEnd) {
            yield return new WaitForSeconds(0.5f);
        }
        sf.Flash();
        SetRenderer(target, false);
        end = true;
    }
	
	void Update () {
        
	}

    void SetRenderer(GameObject go, bool enable) {
        // Passing false skips inactive children, so their renderers keep their current state.
        Renderer[] rs = go.GetComponentsInChildren<Renderer>(false);

        foreach(Renderer r in rs) {
            r.enabled = enable;
        }
    }
}
