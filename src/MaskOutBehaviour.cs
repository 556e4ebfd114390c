/*
 * At Start, while Vuforia is running, replaces every material on this object's renderer with the
 * inherited maskMaterial, so the mesh is drawn only with the stencil mask. A renderer with one
 * material gets sharedMaterial set directly. A renderer with several gets a new array that holds
 * maskMaterial in every slot.
 */
using UnityEngine;

/// <summary>
/// Occlusion of a virtual object can be achieved by overlaying an ARCamera's
/// rendered image with a mesh representing the object to be occluded.
/// The mask behaviour sets its renderer shader to use stencil writes to prevent
/// any shader with ReadMask set to one from being rendered.
/// </summary>
public class MaskOutBehaviour : MaskOutAbstractBehaviour
{
    #region MONOBEHAVIOUR_METHODS

    void Start()
    {
        // In a run without Vuforia the original materials stay on the renderer.
        if (QCARRuntimeUtilities.IsQCAREnabled())
        {
            int numMaterials = GetComponent<Renderer>().materials.Length;

            // There is a known issue with Unity where the sharedMaterials property
            // does not return a valid value directly after being set:
            // http://forum.unity3d.com/threads/sharedmaterial-problem.221270/
            // Instead of conducting the if check on
            // GetComponent<Renderer>().material.sharedMaterial, we conduct our
            // check on the number of materials associated and execute the if block
            // if numMaterials == 1.
            if (numMaterials == 1)
            {
                GetComponent<Renderer>().sharedMaterial = maskMaterial;
            }
            else
            {
                Material[] materials = new Material[numMaterials];
                for (int materialCounter = 0;
                        materialCounter < numMaterials;
                        ++materialCounter)
                {
                    materials[materialCounter] = maskMaterial;
                }

                // The whole array is assigned because sharedMaterials returns a copy, and changing
                // the copy's elements alone would not reach the renderer.
                GetComponent<Renderer>().sharedMaterials = materials;
            }
        }
    }

    #endregion // MONOBEHAVIOUR_METHODS
}
