/*
 * Concrete Vuforia text-recognition behaviour with no logic beyond its base.
 */
using UnityEngine;

public class TextRecoBehaviour : TextRecoAbstractBehaviour
{}
