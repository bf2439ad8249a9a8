using UnityEngine;

/// <summary>
/// Receives the Begin, In and End events of a RaycastTarget.
/// </summary>
public interface IRaycastTargetListener
{
    void OnRaycastTargetEvent(RaycastTarget rt, RaycastHit rh, RaycastTarget.State rs);
}
