/*
 * Plays frames through tex as a looping flipbook, one step every 0.0833 seconds, which is about
 * twelve frames per second.
 */
using UnityEngine;

public class LoaderAnim : MonoBehaviour
{
    public Texture2D[] frames;
    public UITexture tex;

    private float timer = 0.0f;
    private int activeframe;
    private float timeL = 0.0833f;

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= timeL)
        {
            timer = 0;
            Change();
        }
    }

    private void Change()
    {
        // Wraps to 0 after the last frame; with three frames the order is 1, 2, 0, 1. frames needs
        // at least one entry when tex is set.
        int nextf = activeframe + 1 >= frames.Length ? 0 : activeframe + 1;
        if (tex != null)
            tex.mainTexture = frames[nextf];
        activeframe = nextf;
    }
}
