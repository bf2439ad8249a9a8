// Stand-in for Vuforia's trackable: no camera runs here, so the host reports the marker's status.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED }

    Status status = Status.UNKNOWN;
    List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        handlers.Add(handler);
    }

    /// <summary>Called by the host when the tracker sees the marker change.</summary>
    public void ReportStatus(Status newStatus)
    {
        Status previous = status;
        status = newStatus;
        foreach (ITrackableEventHandler h in handlers)
            h.OnTrackableStateChanged(previous, newStatus);
    }
}
