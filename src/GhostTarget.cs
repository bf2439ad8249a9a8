/*
 * A ghost that flies along a GhostPath until it is shot or the path animation ends. Birth attaches
 * it to a path and starts both animations, and Update recovers it once the path reports its end. A
 * raycast event while the ghost is Occupy spawns a blood splash at the hit's screen point. It then
 * runs a death sequence that plays the transform animation, swaps to the bomb body, and sets
 * Recover while leaving killed true for GhostPitcher to count. Recover moves the ghost back under
 * idlePool, hides it and stops its path.
 */
using UnityEngine;
using System.Collections;

public class GhostTarget : MonoBehaviour, IRaycastTargetListener {
    public enum State {
        Ready,
        Occupy,
        Recover,
    }
    /// <summary>
    /// The field is not serialized, so every instance starts in Recover whatever the inspector
    /// holds. GhostPitcher then queues it on its first Update.
    /// </summary>
    [System.NonSerialized]
    public State state = State.Recover;

    public GameObject idlePool;
    public bool killed = false;
    public GameObject ghostBody;
    public Animation ghostAnime;
    public string flyName;
    public string tobombName;
    public ParticleSystem ps1;
    public GameObject bombBody;
    public Animation bombAnime;
    public string bombname;
    public ParticleSystem ps2;
    public ParticleSystem ps3;
    public GameObject blood;

    GhostPath ghostPath;
    public RaycastTarget raycastTarget;

    void Awake() {
        raycastTarget.AddListener(this);
        SetRenderer(ghostBody, false);
        SetRenderer(bombBody, false);
    }

    void Update() {
        // IDead clears ghostPath right away, so this check no longer fires and a dying ghost is
        // not recovered early.
        if(ghostPath != null && ghostPath.animeEnd) {
            Recover();
        }
    }

    public void Birth(GhostPath gp) {
        // Only a Ready ghost can be born; otherwise the ghost and the path are both left
        // untouched.
        if(state != State.Ready) {
            return;
        }

        state = State.Occupy;
        killed = false;
        SetRenderer(ghostBody, true);
        ghostPath = gp;
        transform.parent = gp.transform;
        transform.localPosition = Vector3.zero;
        transform.localEulerAngles = Vector3.zero;
        ghostAnime.Play(flyName);
        gp.Run();
    }
    public void Recover() {
        // A death still playing would set Recover again later, on a ghost that may be flying by then.
        StopAllCoroutines();
        transform.parent = idlePool.transform;
        killed = false;
        if(ghostPath != null) {
            ghostPath.Stop();
        }
        ghostPath = null;
        state = State.Recover;
        SetRenderer(ghostBody, false);
        SetRenderer(bombBody, false);
        deading = false;
    }

    bool deading = false;

    public void Dead() {
        deading = true;
        StopAllCoroutines();
        StartCoroutine("IDead");
    }

    IEnumerator IDead() {
        transform.parent = idlePool.transform;
        // Stopping the path at once puts it in Recover, so GhostPitcher can reuse it while the
        // explosion is still playing.
        ghostPath.Stop();
        ghostPath = null;
        transform.LookAt(Camera.mainCamera.transform, Camera.mainCamera.transform.rotation * Vector3.up);
        ps1.Play();
        ps2.Play();
        ghostAnime[tobombName].wrapMode = WrapMode.Once;
        ghostAnime.Play(tobombName);
        while(ghostAnime.isPlaying) {
            yield return new WaitForSeconds(0.02f);
        }

        SetRenderer(ghostBody, false);
        SetRenderer(bombBody, true);
        ps3.Emit(6);
        bombAnime[bombname].wrapMode = WrapMode.Once;
        bombAnime.Play(bombname);
        
        while(bombAnime.isPlaying) {
            yield return new WaitForSeconds(0.02f);
        }
        SetRenderer(bombBody, false);
        state = State.Recover;
        deading = false;
    }

    void SetRenderer(GameObject go, bool enable) {
        Renderer[] rs = go.GetComponentsInChildren<Renderer>(false);

        foreach(Renderer r in rs) {
            r.enabled = enable;
        }
    }

    public void OnRaycastTargetEvent(RaycastTarget rt, RaycastHit rh, RaycastTarget.State rs) {
        // deading stops further hits from restarting the death sequence while it plays.
        if(deading) {
            return;
        }
        if(state != State.Occupy) {
            return;
        }
        Vector3 point = Camera.mainCamera.WorldToScreenPoint(rh.point);
        killed = true;
        BloodToScreen btc = (Instantiate(blood) as GameObject).GetComponent<BloodToScreen>();
        if(btc != null) {
            btc.Play(new Vector2(point.x, point.y));
        }
        Dead();
    }
}
