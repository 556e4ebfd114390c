/*
 * Vuforia keep-alive behaviour; adding it also adds the required QCARBehaviour.
 */
using UnityEngine;

[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour
{}
