/*
 * Turns this object each frame toward the target's rotation rotated 180 degrees about Y, and
 * applies one scale shared by every Tip.
 */
using UnityEngine;

public class Tip : MonoBehaviour {
    public Transform target;


    public static float SceneCoeff = 1;
    float damping = 300.0f;
    // Update is called once per frame
    void Update () 
    {
        
        Quaternion quatInv = target.rotation * Quaternion.Euler(0, 180, 0);

        // Slerp clamps its factor to 1, so at 60 fps (0.0167 × 300 ≈ 5) the rotation snaps fully
        // each frame.
        transform.rotation = Quaternion.Slerp(transform.rotation, quatInv, Time.deltaTime * damping);
        transform.localScale = new Vector3(SceneCoeff, SceneCoeff, SceneCoeff);
    }
}
