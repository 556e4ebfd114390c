/*
 * Concrete Vuforia word behaviour with no logic beyond its base.
 */
using UnityEngine;

public class WordBehaviour : WordAbstractBehaviour
{}
