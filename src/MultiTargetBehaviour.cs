/*
 * Concrete Vuforia multi-target behaviour with no logic beyond its base.
 */
using UnityEngine;

public class MultiTargetBehaviour : MultiTargetAbstractBehaviour
{}
