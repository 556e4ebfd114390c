/*
 * Scrolls the shared material's main texture vertically by speed units per second.
 */
using UnityEngine;

public class ScrollUVY : MonoBehaviour
{
    public float speed = 1;

    void Update()
    {
        gameObject.renderer.sharedMaterial.mainTextureOffset += new Vector2(0, speed * Time.deltaTime);
    }
}
