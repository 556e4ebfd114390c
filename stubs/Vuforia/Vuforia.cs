/*
 * Stand-in for Vuforia's tracker, a device-side SDK that can't be had here: the abstract bases that
 * the project's behaviours derive from, the component factory, and tracking reports. The player and
 * the tests report the printed target coming into view or leaving it through
 * TrackableBehaviour.OnTrackerUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>There is no Android here.</summary>
public class AndroidUnityPlayer
{
}

public abstract class QCARAbstractBehaviour : MonoBehaviour
{
    protected AndroidUnityPlayer mAndroidUnityPlayer;
}

public abstract class BGRenderingAbstractBehaviour : MonoBehaviour
{
}

public abstract class KeepAliveAbstractBehaviour : MonoBehaviour
{
}

public abstract class MaskOutAbstractBehaviour : MonoBehaviour
{
    public Material maskMaterial;
}

public abstract class TextRecoAbstractBehaviour : MonoBehaviour
{
}

public abstract class TurnOffAbstractBehaviour : MonoBehaviour
{
}

public abstract class UserDefinedTargetBuildingAbstractBehaviour : MonoBehaviour
{
}

public abstract class VirtualButtonAbstractBehaviour : MonoBehaviour
{
}

public abstract class WebCamAbstractBehaviour : MonoBehaviour
{
}

public abstract class SetBGCameraLayerAbstractBehaviour : MonoBehaviour
{
}

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

/// <summary>A tracked target; its handlers hear each report while the behaviour is enabled.</summary>
public abstract class TrackableBehaviour : MonoBehaviour
{
    public enum Status
    {
        UNKNOWN,
        UNDEFINED,
        NOT_FOUND,
        DETECTED,
        TRACKED,
        EXTENDED_TRACKED
    }

    private readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
    private Status status = Status.UNKNOWN;

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        handlers.Add(handler);
    }

    /// <summary>The target's new status, as the tracker sees it; dropped while disabled.</summary>
    public void OnTrackerUpdate(Status newStatus)
    {
        if (!enabled)
            return;
        Status previous = status;
        status = newStatus;
        foreach (ITrackableEventHandler handler in handlers.ToArray())
            handler.OnTrackableStateChanged(previous, newStatus);
    }
}

public abstract class ImageTargetAbstractBehaviour : TrackableBehaviour
{
}

public abstract class CylinderTargetAbstractBehaviour : TrackableBehaviour
{
}

public abstract class MarkerAbstractBehaviour : TrackableBehaviour
{
}

public abstract class MultiTargetAbstractBehaviour : TrackableBehaviour
{
}

public abstract class WordAbstractBehaviour : TrackableBehaviour
{
}

public interface IBehaviourComponentFactory
{
    MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject);

    VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject);

    TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject);

    ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject);

    MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject);

    MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject);

    CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject);

    WordAbstractBehaviour AddWordBehaviour(GameObject gameObject);
}

/// <summary>The factory through which Vuforia adds its behaviours.</summary>
public static class BehaviourComponentFactory
{
    public static IBehaviourComponentFactory Instance { get; set; }
}

public static class QCARRuntimeUtilities
{
    /// <summary>The app runs as on the device, with Vuforia on.</summary>
    public static bool IsQCAREnabled()
    {
        return true;
    }
}
