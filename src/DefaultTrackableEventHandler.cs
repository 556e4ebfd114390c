/*
 * The marker behaviour on the image target. In Start it registers with the target's trackable
 * behaviour and turns each tracking report into OnTrackingFound or OnTrackingLost, which it passes
 * on to the scene's EBlockManager, WorkPanel and FindTargetPanel.
 */
using UnityEngine;

public class DefaultTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    public EBlockManager eBlockManager;
    public WorkPanel workPanel;
    public FindTargetPanel findTargetPanel;

    private TrackableBehaviour mTrackableBehaviour;

    public bool DetectedMarker { get; private set; }

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    private void OnTrackingFound()
    {
        DetectedMarker = true;
        eBlockManager.OnTrackingFound();
        workPanel.OnTrackingFound();
        findTargetPanel.OnTrackingFound();
    }

    public void OnTrackingLost()
    {
        DetectedMarker = false;
        eBlockManager.OnTrackingLost();
        workPanel.OnTrackingLost();
        findTargetPanel.OnTrackingLost();
    }

    /// <summary>
    /// Enables or disables the target's trackable behaviour, so that tracking reports stop while an
    /// article is open or the 3D view is on.
    /// </summary>
    public void SetTrackableBehaviourStatus(bool enabled)
    {
        mTrackableBehaviour.enabled = enabled;
    }
}
