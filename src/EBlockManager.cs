/*
 * Runs one phase scene. It hides the model until the marker is tracked, turns swipes and button
 * presses into phase changes, and ties the static Tip.SceneCoeff to the AR camera's distance. The
 * phase is the loaded scene index: scenes 1 to 4 are the phases and scene 0 is the splash loader.
 * A phase change stores the target index in SceneToLoad.sceneToLoad, hides the content, disables
 * every camera and loads scene 0.
 */
using UnityEngine;
using System.Collections;

public class EBlockManager : MonoBehaviour
{
    public GameObject fireWorks;
    public GameObject rootObject;   
    public GameObject plane;
    public Dispatcher dispatcher;
    public ScreenController screenController;  
    public GameObject player;
    public WorkPanel workPanel;
    public Camera arCamera;
    public Camera orbitCamera;

	public int phaseNumber = 1;

    /// <summary>
    /// Both cameras are off from Awake; Start turns only arCamera back on, after the content has
    /// been hidden.
    /// </summary>
    void Awake()
    {
        arCamera.enabled = false;
        orbitCamera.enabled = false;
    }

    void Start()
    { 
		// Depends on build order, where scene index 1 to 4 is phase 1 to 4; CameraOrbit uses
		// phaseNumber - 1 as its limits index.
		phaseNumber = Application.loadedLevel;
		// A right swipe (ForwardGesture) steps back one phase and a left swipe (BackwardGesture)
		// steps forward. Both are ignored while workPanel reports AR as disabled.
		SwypeController.Instance.ForwardGesture += delegate {
					if (workPanel.IsArEnabled()) {
						Debug.Log(" eblockmanager forward");
						PlayBackward ();
					}else
						Debug.Log(" workpanel isarenabled false  forward gesture");
				};
        SwypeController.Instance.BackwardGesture += delegate {
					if (workPanel.IsArEnabled()) {
						Debug.Log(" eblockmanager backward");
						PlayForward ();
					}else
						Debug.Log(" workpanel isarenabled false  backward gesture");
				};
           
        // disable tracking related stuff
        workPanel.ChangeTrackableObjectVisibility();
        // Content starts hidden with the dispatcher stopped; OnTrackingFound reverses both.
        UnSetActivePositionScaleCurrentSceneObjects();               
        dispatcher.Queue(false);
        dispatcher.updates = false;
        workPanel.tipsDisabled();
        workPanel.CameraDoubleSwitch();
        arCamera.enabled = true; 
    }

    //_______________________call back from marker behaviour when found______________________________________
    public void OnTrackingFound()
    {
        // The dispatcher's queue and updates are switched together and run only while the marker
        // is tracked.
        DispatcherValve(true);
        SetActivePositionScaleCurrentSceneObjects(0);
    }

    //________________________callback from marker behavior when lost______________________________________
    public void OnTrackingLost()
    {       
        DispatcherValve(false);   
        UnSetActivePositionScaleCurrentSceneObjects(); 
    }

    public void DispatcherValve(bool working)
    {
        dispatcher.Queue(working);
        dispatcher.updates = working;
    }

    //__________________________utilities__________________________________________________
    public static void SetAllChildrenRenderers(GameObject go, bool b, params string[] exceptNameMask)
    {
        // Recursively sets the active state and renderer state of go and all its descendants. An
        // object whose name contains any mask string is skipped together with its whole subtree.
        // Example: with mask "tip", an object named "tip_label" and all its children keep their
        // current state.
        if (go == null)
            return;
        bool except = false;
        foreach (string s in exceptNameMask)
        {
            if (go.name.Contains(s))
            {
                except = true;
                break;
            }
        }
        if (except)
            return;

        go.SetActive(b);

        if (go.GetComponent<Renderer>() != null)
            go.GetComponent<Renderer>().enabled = b;
        if (go.GetComponent<MeshRenderer>() != null)
            go.GetComponent<MeshRenderer>().enabled = b;

        if (go.transform.childCount > 0)
        {
            foreach (Transform ch in go.transform)
            {
                SetAllChildrenRenderers(ch.gameObject, b, exceptNameMask);
            }
        }
    }

    private void ChangeTipScale()
    {   
        // At 33.3 units from the AR camera the coefficient is 1; at 66.6 units it is 2.
        Tip.SceneCoeff = Vector3.Distance(arCamera.transform.position, transform.position) / 33.3f;
    }

    public void SetActivePositionScaleCurrentSceneObjects(int defaultPhaseNumber = 0)
    {
        SetAllChildrenRenderers(rootObject, true, "tip");
        SetAllChildrenRenderers(plane, true, "tip");
        if (fireWorks != null)
            fireWorks.SetActive(true); 
    }

    public void UnSetActivePositionScaleCurrentSceneObjects()
    {
        SetAllChildrenRenderers(rootObject, false, "tip");
        SetAllChildrenRenderers(plane, false, "tip");
        if (fireWorks != null)
            fireWorks.SetActive(false);
    }

    void Update()
    {         
        ChangeTipScale();         
    }

	/// <summary>
	/// Steps one phase up; in phase 4 nothing happens.
	/// </summary>
	private void PlayForward()
	{          
		if(phaseNumber == 1)
		{
			SecondPhaseCB();
		} else if(phaseNumber == 2)
		{
			ThirdPhaseCB();
		}else if(phaseNumber == 3)
		{
			FourthPhaseCB();
		}
	}

	/// <summary>
	/// Steps one phase down; in phase 1 nothing happens.
	/// </summary>
	private void PlayBackward()
	{        
		if (phaseNumber == 4)
		{
			ThirdPhaseCB();
		}else if (phaseNumber == 3)
		{
			SecondPhaseCB();
		}else if(phaseNumber == 2)
		{
			FirstPhaseCB();
		}
	}

    public void FirstPhaseCB()
    {
        // Each phase callback skips the request when that phase's scene is already loaded, so no
        // splash cycle starts.
        if (Application.loadedLevel != 1)
		{
            SceneToLoad.sceneToLoad = 1;
           	ChangeToSplash();
        }
    }

    private void SecondPhaseCB()
    {
        if (Application.loadedLevel != 2)
		{
            SceneToLoad.sceneToLoad = 2;          
            ChangeToSplash(); 
        }
    }

	private void ThirdPhaseCB()
	{
        if (Application.loadedLevel != 3)
		{
            SceneToLoad.sceneToLoad = 3;
            ChangeToSplash(); 
        }
	}

	private void FourthPhaseCB()
	{
        if (Application.loadedLevel != 4)
		{
            SceneToLoad.sceneToLoad = 4;
            ChangeToSplash();  
        }
	}

 
   /// <summary>
   /// Called after a phase has been stored in SceneToLoad. It shows and then hides the content and
   /// turns off every camera before the splash scene loads.
   /// </summary>
   private void ChangeToSplash()
   {      
       SetActivePositionScaleCurrentSceneObjects(1);
       UnSetActivePositionScaleCurrentSceneObjects();              
       foreach (Camera cam in Camera.allCameras)
       {            
           cam.enabled = false;
       }
       // Scene 0 reads SceneToLoad.sceneToLoad after its delay, so the value must be set before
       // this call.
       Application.LoadLevel(0);
   }

    //in case of touch only control - buttons hooks
    public void ButtonFirst()
    {
        // The buttons share the phase callbacks, so the button for the current phase does nothing.
        FirstPhaseCB();
    }

    public void ButtonSecond()
    {
        SecondPhaseCB();
    }

    public void ButtonThird()
    {
        ThirdPhaseCB();
    }

    public void ButtonFourth()
    {
        FourthPhaseCB();
    }
       



}
