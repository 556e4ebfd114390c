/*
 * When Vuforia is enabled, Awake removes this word target's placeholder visuals: it destroys the
 * MeshRenderer and a direct child named "Text", if there is one. Unlike TurnOffBehaviour, it keeps
 * the MeshFilter, so only the drawing stops, and it derives from MonoBehaviour rather than a
 * Vuforia base.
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
public class TurnOffWordBehaviour : MonoBehaviour
{
    #region MONOBEHAVIOUR_METHODS

    void Awake() {
        if (QCARRuntimeUtilities.IsQCAREnabled()) {
            // If Vuforia is enabled, then we remove our own mesh, in order to
            // not occlude the camera, and thereby make the Vuforia renderings visible
            MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
            Destroy(meshRenderer);

            // If Vuforia is enabled, then we also remove the sample text mesh
            Transform textMeshTransform = transform.FindChild("Text");
            // FindChild matches only an immediate child with exactly that name, so a deeper or
            // renamed Text object stays; the null check covers targets that have none.
            if (textMeshTransform != null) {
                Destroy(textMeshTransform.gameObject);
            }
        }
    }   

    #endregion // MONOBEHAVIOUR_METHODS
}
