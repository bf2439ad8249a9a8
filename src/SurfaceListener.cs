/// <summary>
/// Receives the tap event of a SurfaceItem.
/// </summary>
public interface SurfaceListener
{
    void OnSurfaceEvent(SurfaceItem si);
}
