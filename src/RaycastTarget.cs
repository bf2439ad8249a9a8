/*
 * Turns per-frame Hit calls from the ray testers into Begin, In and End events for registered
 * listeners. Hit only sets a flag. LateUpdate runs after all Update calls, compares that flag with
 * the previous frame's and then clears it, so at most one event fires per frame however many hits
 * arrived.
 */
using UnityEngine;

public class RaycastTarget : MonoBehaviour {

    public enum State {
        Begin,
        In,
        End,
    }

    protected delegate void OnRaycastTargetEvent(RaycastTarget rt, RaycastHit rh, State rs);

    protected event OnRaycastTargetEvent raycastTargetEvent;

    RaycastHit hit;
    bool lastState = false;

    bool testerIn = false;

    public void Hit(RaycastHit rh) {
        testerIn = true;
        hit = rh;
    }

    void LateUpdate() {
        if(testerIn) {
            if(lastState) {
                raycastTargetEvent(this, hit, State.In);
            } else {
                raycastTargetEvent(this, hit, State.Begin);
            }

        } else {
            if(lastState) {
                // End carries the last recorded hit, which came from the previous frame.
                raycastTargetEvent(this, hit, State.End);
            }
        }
        lastState = testerIn;
        testerIn = false;
    }

    public void AddListener(IRaycastTargetListener rtl) {
        raycastTargetEvent += rtl.OnRaycastTargetEvent;
    }

    public void RemoveListener(IRaycastTargetListener rtl) {
        raycastTargetEvent -= rtl.OnRaycastTargetEvent;
    }
}
