/*
 * Spins the object about a world-up axis through its own position at speed degrees per second.
 */
using UnityEngine;

public class RotatorAK : MonoBehaviour
{
    public float speed = 10.0f;

    void Start()
    {

    }

    void Update()
    {
        transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
    }
}
