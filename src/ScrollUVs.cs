/*
 * Scrolls the shared material's main texture offset on both axes at speedX and speedY per second;
 * every object using that material scrolls too.
 */
using UnityEngine;

public class ScrollUVs : MonoBehaviour
{
    public float speedX = 1;
    public float speedY = 1;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        gameObject.renderer.sharedMaterial.mainTextureOffset += new Vector2(speedX * Time.deltaTime, speedY * Time.deltaTime);
    }
}
