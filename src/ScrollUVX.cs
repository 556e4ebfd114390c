/*
 * Scrolls the shared material's main texture horizontally by speed units per second.
 */
using UnityEngine;

public class ScrollUVX : MonoBehaviour
{
    public float speed = 1;

    void Update()
    {
        gameObject.renderer.sharedMaterial.mainTextureOffset += new Vector2(speed * Time.deltaTime, 0);
    }
}
