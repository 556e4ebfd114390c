/*
 * Concrete Vuforia background-rendering behaviour; all its logic comes from the abstract base.
 */
using UnityEngine;


public class BGRenderingBehaviour : BGRenderingAbstractBehaviour
{}
