/*
 * Pairs idle ghosts with free paths at random and counts kills. On each Update, with a chance of
 * about one half, one queued ghost and one queued path are removed and the ghost is born on that
 * path. Afterwards every ghost and every path in Recover is promoted to Ready and queued. Each
 * recovered ghost that is marked killed adds one to the count.
 */
using UnityEngine;
using System.Collections;

public class GhostPitcher : MonoBehaviour {

    public GhostTarget[] ghosts;
    public int killed = 0;

    public GameObject idlePool;
    ArrayList readyingGhosts = new ArrayList();
    ArrayList readyingPaths = new ArrayList();

    public GhostPath[] paths;

    void Awake() {
    }

    void SetRenderer(GameObject go, bool enable) {
        Renderer[] rs = go.GetComponentsInChildren<Renderer>(false);

        foreach(Renderer r in rs) {
            r.enabled = enable;
        }
    }

    void OnEnable() {
        killed = 0;
        // Every ghost is recovered and queued anew, so the old queue is dropped.
        readyingGhosts.Clear();
        foreach(GhostTarget g in ghosts) {
            g.Recover();
        }
    }

    void OnDisable() {
        foreach(GhostTarget g in ghosts) {
            g.Recover();
            if(g.state == GhostTarget.State.Occupy) {
                g.Recover();
            }
        }
    }

    public bool isAllPathReady {
        get {
            return true;
        }
    }
    public bool isAllPathOccupying {
        get {
            return true;
        }
    }
    public bool isAllTargetsReady {
        get {
            return true;
        }
    }

    void Start() {
        
    }

    void Update() {
        // The Random.value check spaces out spawns: while both queues hold entries, a ghost
        // launches on average every second frame.
        if(readyingPaths.Count > 0 && readyingGhosts.Count > 0 && Random.value > 0.5f) {
            int ri = Random.Range(0, readyingGhosts.Count);
            GhostTarget g = readyingGhosts[ri] as GhostTarget;
            readyingGhosts.Remove(g);

            int pi = Random.Range(0, readyingPaths.Count);
            GhostPath p = readyingPaths[pi] as GhostPath;
            readyingPaths.Remove(p);

            g.Birth(p);
            // A ghost that is no longer Ready leaves the path unused, so the path goes back to the queue.
            if(p.state == GhostPath.State.Ready) {
                readyingPaths.Add(p);
            }
        }
        foreach(GhostTarget g in ghosts) {
            if(g.state == GhostTarget.State.Recover) {
                g.state = GhostTarget.State.Ready;
                readyingGhosts.Add(g);
                // killed is still true only when the ghost reached Recover through its death
                // sequence, because GhostTarget.Recover clears the flag. The ghost is also
                // promoted to Ready in the same step, so each kill is counted once.
                if(g.killed) {
                    killed++;
                }
            }
        }
        foreach (GhostPath p in paths) {
            if(p.state == GhostPath.State.Recover) {
                p.state = GhostPath.State.Ready;
                readyingPaths.Add(p);
            }
        }
    }
}
