/*
 * Shows the gui object on any touch or left click and hides it after five seconds of accumulated
 * idle time; it starts hidden.
 */
using UnityEngine;

public class GUIValve : MonoBehaviour
{
    public GameObject gui;

    private float timerOFF = 0;
    private float timeCOFF = 5;

    void Start()
    {
        gui.SetActive(false);
    }

    public void ResetTimers()
    {
        timerOFF = 0;
    }

    void Update()
    {
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            if (!gui.activeSelf)
                gui.SetActive(true);
        }

        if (Input.touchCount == 0 && !Input.GetMouseButton(0) && gui.activeSelf)
        {
            // The timer resets only when the gui hides or ResetTimers is called, so idle seconds
            // add up across separate touches.
            timerOFF += Time.deltaTime;
            if (timerOFF >= timeCOFF)
            {                
                gui.SetActive(false);
                timerOFF = 0;
            }
        }     
    }
}
