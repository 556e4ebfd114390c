using UnityEngine;

public class Tip : MonoBehaviour {
    public Transform target;


    public static float SceneCoeff = 1;
    float damping = 300.0f;
    // Update is called once per frame
    void Update () 
    {
        
        Vector3 inverseRotation = new Vector3(target.eulerAngles.x + 180, target.eulerAngles.y + 180, -target.eulerAngles.z);
        Quaternion quatInv = target.rotation * Quaternion.Euler(0, 180, 0);

        transform.rotation = Quaternion.Slerp(transform.rotation, quatInv, Time.deltaTime * damping);
        transform.localScale = new Vector3(SceneCoeff, SceneCoeff, SceneCoeff);
    }
}
