/*
 * Blinks this object's MeshRenderer on and off at random. It starts in a random state, then flips
 * after each random wait of 20 to 50 seconds. Without a MeshRenderer it does nothing.
 */
using UnityEngine;

public class RandomOnOff : MonoBehaviour
{   
    //in seconds
    private float stateTimer = 0;
    private float stateLimit = 0;
    private float stateRandomSeedIntervalMin = 20;
    private float stateRandomSeedIntervalMax = 50;   

    private void PickNewLimit()
    {
        // The float overload picks any wait from 20 to 50 seconds inclusive, and the timer
        // restarts from zero.
        stateLimit = Random.Range(stateRandomSeedIntervalMin, stateRandomSeedIntervalMax);
        stateTimer = 0;
    }

    void Start()
    {
        // The int overload excludes 2, so each starting state has even odds.
        if (Random.Range(0, 2) == 0)
            Switch(true);
        else
            Switch(false);
        PickNewLimit();
    }

    private void Switch()
    {
        if (gameObject.GetComponent<MeshRenderer>() != null)
            Switch(!gameObject.GetComponent<MeshRenderer>().enabled);
    }

    private void Switch(bool enable)
    {
        if (gameObject.GetComponent<MeshRenderer>() != null)
            gameObject.GetComponent<MeshRenderer>().enabled = enable;
    }

    void Update()
    {
        stateTimer += Time.deltaTime;
        if (stateTimer > stateLimit)
        {
            Switch();
            PickNewLimit();
        }
    }
}
