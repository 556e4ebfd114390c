/*
 * Concrete Vuforia camera behaviour that supplies an Android Unity player when constructed.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class QCARBehaviour : QCARAbstractBehaviour
{
    private QCARBehaviour()
        : base()
    {
        mAndroidUnityPlayer = new AndroidUnityPlayer();
    }

}
