/*
 * Concrete Vuforia webcam behaviour; requires a Camera on the object.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class WebCamBehaviour : WebCamAbstractBehaviour
{}
