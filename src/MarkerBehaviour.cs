/*
 * Concrete Vuforia frame-marker behaviour with no logic beyond its base.
 */
using UnityEngine;

public class MarkerBehaviour : MarkerAbstractBehaviour
{}
