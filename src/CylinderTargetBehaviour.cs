/*
 * Concrete Vuforia cylinder-target behaviour with no logic beyond its base.
 */
using UnityEngine;

public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
{}
