/*
 * Hides a placeholder mesh at runtime. When Vuforia is enabled, Awake destroys this object's
 * MeshRenderer and MeshFilter, which leaves an empty game object that can still be toggled with
 * its target. In the editor without Vuforia the mesh stays visible.
 */
using UnityEngine;

/// <summary>
/// An EXAMPLE of a custom behaviour that turns off nicely when Vuforia is available
/// and enabled, so that content isn't immediately visible and then "turns off"
/// when Vuforia initializes.
/// It is attachable to an empty Unity GameObject, so that this behaviour can
/// be used to control arbitrary complex content that would itself not be suited
/// to attaching to a GameObject. This will not work with all content (e.g.
/// animations will likely fail to play) - but works nicely for many other
/// types of content - including meshes.
/// 
/// Obviously if no behaviors are attached to anything in the scene by default
/// (e.g. if there is no ImageTargetBehaviour), then the content will never be 
/// turned off.
/// </summary>
public class TurnOffBehaviour : TurnOffAbstractBehaviour
{
    #region UNTIY_MONOBEHAVIOUR_METHODS

    void Awake()
    {
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            // If Vuforia is enabled, then we remove our own mesh, in order to
            // not occlude the camera, and thereby make the Vuforia renderings visible
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            // Destroy is deferred to the end of the frame, so both components still exist for the
            // rest of Awake.
            Destroy(meshRenderer);

            MeshFilter meshFilter = GetComponent<MeshFilter>();
            Destroy(meshFilter);
        }
    }

    #endregion // UNTIY_MONOBEHAVIOUR_METHODS
}
