using UnityEngine;

/// <summary>
/// Told when a SurfaceItem is pressed and when it returns to normal.
/// </summary>
public abstract class SurfaceDelegate : MonoBehaviour
{
    public abstract void OnActive(SurfaceItem si);
    public abstract void OnNormal(SurfaceItem si);
}
