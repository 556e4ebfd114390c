/*
 * Concrete Vuforia user-defined target builder with no logic beyond its base.
 */
using UnityEngine;

public class UserDefinedTargetBuildingBehaviour : UserDefinedTargetBuildingAbstractBehaviour
{}
