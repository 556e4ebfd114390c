/*
 * Concrete Vuforia background camera-layer behaviour; requires a Camera on the object.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SetBGCameraLayerBehaviour : SetBGCameraLayerAbstractBehaviour
{}
