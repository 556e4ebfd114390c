/*
 * Concrete Vuforia virtual-button behaviour with no logic beyond its base.
 */
using UnityEngine;

public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
{
}
