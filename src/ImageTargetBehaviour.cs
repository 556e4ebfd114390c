/*
 * Concrete Vuforia image-target behaviour with no logic beyond its base.
 */
using UnityEngine;

public class ImageTargetBehaviour : ImageTargetAbstractBehaviour
{}
