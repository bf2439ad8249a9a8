/*
 * Turns touches on this object's GUITexture into taps. A finger that begins inside the texture is
 * tracked by its ID, the delegate gets OnActive and the state becomes ACTIVE. Lifting that finger
 * inside the texture fires the listener event, then OnNormal. Sliding outside cancels with
 * OnNormal only.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class SurfaceItem : MonoBehaviour
{
	protected delegate void OnSurfaceEvent (SurfaceItem si);
	protected event OnSurfaceEvent surfaceEvent;
	public string itemName = string.Empty;
	public int itemID = -65535;
	public bool freezeing = false;
	private int tapFinger = -1;

	public enum State
	{
		NORMAL = 0,
		HOVER = 1,
		ACTIVE = 2
	}

	public SurfaceItem.State state;
	public SurfaceDelegate surfaceDelegate;

	void OnEnable ()
	{
		guiTexture.enabled = true;
	}

	void OnDisable ()
	{
		guiTexture.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While frozen, input is ignored and any tracked finger and state are kept as they are.
		if (freezeing) {
			return;
		}
		// -1 means no finger is tracked; the first touch that begins inside the texture is taken.
		if (tapFinger == -1) {
			for (int i=0; i<Input.touchCount; i++) {
				if (Input.touches [i].phase == TouchPhase.Began) {
					if (guiTexture.HitTest (Input.touches [i].position)) {
						// Holds the finger ID, since the touch's place in the list changes as other fingers lift.
						tapFinger = Input.touches [i].fingerId;
						if (surfaceDelegate != null) {
							surfaceDelegate.OnActive (this);
						}
						state = State.ACTIVE;
						break;
					}
				}
			}
		} else {
			// If the tracked finger is gone from the list, the default Touch at position zero is
			// hit-tested instead.
			Touch ti = new Touch ();
			foreach (Touch t in Input.touches) {
				if (t.fingerId == tapFinger) {
					ti = t;
				}
			}
			if (guiTexture.HitTest (ti.position)) {
				if (ti.phase == TouchPhase.Ended) {
					tapFinger = -1;
					if (surfaceEvent != null) {
						surfaceEvent (this);
					}
					if (surfaceDelegate != null) {
						surfaceDelegate.OnNormal (this);
					}
					state = State.NORMAL;
				}
			} else {
				tapFinger = -1;
				if (surfaceDelegate != null) {
					surfaceDelegate.OnNormal (this);
				}
				state = State.NORMAL;
			}
		}
	}

	public void AddListener (SurfaceListener sl)
	{
		surfaceEvent += new OnSurfaceEvent (sl.OnSurfaceEvent);
	}

	public void RemoveListener (SurfaceListener sl)
	{
		// Removal works because delegates built from the same method on the same object compare
		// equal.
		surfaceEvent -= new OnSurfaceEvent (sl.OnSurfaceEvent);
	}
}
