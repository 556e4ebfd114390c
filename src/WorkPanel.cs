/*
 * Drives the main screen in two modes. In AR mode, the AR camera and image trackers are active. In
 * orbit mode, trackers are off and an orbit camera shows the scene. The chosen mode is held in a
 * static flag, so it survives scene reloads and Start reapplies it. The panel also opens and
 * closes the two About articles from checkbox callbacks, shows or hides tips by phase, and posts
 * screenshots to Facebook and Twitter through Prime31. Its static event subscriptions must be
 * removed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using Plant.UI.Article;
using PointCloud;
using Prime31;
using System.IO;

public class WorkPanel : MonoBehaviour 
{
	#region private vars
	
	/// <summary>
	/// Full path where the screenshot saved under screenshotFilename is expected; it stays empty
	/// until Start sets it.
	/// </summary>
	private string pathToImage = string.Empty;
	
	public const string screenshotFilename = "Talnebex Floating NPP";
	
	private int previousPhaseNumber;
	/// <summary>
	/// Static, so the mode persists across instances and scene loads; only OnChangeView flips it.
	/// </summary>
	private static bool arEnabled = true;
	private bool cameraToSwitch;
	
	#endregion
	
	#region public vars
	
	/// <summary>
	/// Raised at the end of both About checkbox handlers with the checkbox value: true when an
	/// article opened, false when it closed.
	/// </summary>
	public event System.Action<bool> ChangeArticleStatus;
	
	public sliderController arController;
	public sliderController tipsController;
	public DefaultTrackableEventHandler[] trackableEventHandlers;
	public Camera arCamera;
	public Camera orbitCamera;
	public EBlockManager eBlockManager;
	
	public Plant.UI.Article.ArticlePanelBehaviour articlePanel;
	public FindTargetPanel findTargetPanel;
	
	public GameObject navigationPanel;
	public UICheckbox aboutUsCB;
	public UICheckbox aboutProjectCB;
	public UICheckbox aboutProjectFromInside;
	public UICheckbox aboutUsFromInside;

	public UIButton changeView;
	public UIButton fb;
	

	public GameObject[] tipsPhases;
	public GameObject zoomInButton, zoomOutButton, backButton;
	public UIButton urlButton;
	public UIScrollBar scrollBar;
	#endregion

	#region FaceBook vars
	
	/// <summary>
	/// True while a Facebook post is waiting for login; both login callbacks clear it, and only the
	/// success callback starts the upload.
	/// </summary>
	private bool onLogFcbPstImg;
	
	#endregion
	
	#region Twitter vars
	
	private bool onLogTwtPstImg;
	
	#endregion
	
	#region Unity Methods
	
	/// <summary>
	/// On a found marker, tips are switched off but allowed again, and swiping is re-enabled.
	/// Executed records this so closeArticle knows whether to restore swiping.
	/// </summary>
	public void OnTrackingFound()
	{
		Debug.Log("tracking found " + Time.renderedFrameCount + "ar enabled " + IsArEnabled());

		tipsController.SetToggleState(false);
		TipsEnabled = false;
		CanEnabledTips = true;

		SwypeController.Instance.Executed = true;
		Executed = true;
	}

	public void OnTrackingLost()
	{
		Debug.Log("tracking lost " + Time.renderedFrameCount + "ar enabled " + IsArEnabled());
        // Tips are blocked only in AR mode; swiping is turned off in either mode.
        if (IsArEnabled())
        {
            TipsEnabled = false;
            tipsController.SetToggleState(false);
            CanEnabledTips = false;
        }

         
        	
		SwypeController.Instance.Executed = false;
		Executed = false;
	}
	
	/// <summary>
	/// Last seen orientation, used by Update to detect rotation.
	/// </summary>
	private DeviceOrientation previousDeviceOrientation;

	/// <summary>
	/// pathToImage must be set before any screenshot call, and the social plugins are initialised
	/// before their events are subscribed.
	/// </summary>
	void Start()
	{
		pathToImage = Application.persistentDataPath + "/" + screenshotFilename;
		
		Executed = true;
		ArticleEnabled = false;
		
		

		
		TipsEnabled = false;
		CanEnabledTips = false;
		previousPhaseNumber = eBlockManager.phaseNumber;

		// This writes the backing field after the property was set false just above, so after
		// Start tips can be enabled.
		canEnableTips = true;
		previousDeviceOrientation = Input.deviceOrientation;

		FacebookCombo.init();
		TwitterCombo.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
		SubscribeSocial();
		
		
		// Reapplies the mode kept in the static flag. The toggle is on for orbit mode, hence the
		// negation.
		ActivateARModeStatus(arEnabled);
		arController.SetToggleState(!arEnabled);
		arController.slideAction = OnChangeView;
		arController.slideAction = OnChangeView;
		// The tips toggle passes its state straight to TipsEnabled, which shows or hides the tips
		// at once.
		tipsController.slideActionState = ChangeTipsState;


	}
	
	/// <summary>
	/// The Prime31 manager events are static and reached through the type, so the handlers added
	/// here hold this object until UnsubscribeSocial removes them.
	/// </summary>
	private void SubscribeSocial()
	{
		Prime31.FacebookManager.sessionOpenedEvent += OnFacebookLoginSucced;
		Prime31.FacebookManager.loginFailedEvent += OnFacebookLoginFailed;
		
		Prime31.TwitterManager.loginSucceededEvent += OnTwitterLoginSucced;
		Prime31.TwitterManager.loginFailedEvent += OnTwitterLoginFailed;
	}
	
	private void UnsubscribeSocial()
	{
		Prime31.FacebookManager.sessionOpenedEvent -= OnFacebookLoginSucced;
		Prime31.FacebookManager.loginFailedEvent -= OnFacebookLoginFailed;
		
		Prime31.TwitterManager.loginSucceededEvent -= OnTwitterLoginSucced;
		Prime31.TwitterManager.loginFailedEvent -= OnTwitterLoginFailed;
	}

	void OnDestroy()
	{
		UnsubscribeSocial();
	}
	#region Events

	/// <summary>
	/// Uploads only if a post was waiting. The flag is cleared first, so a later login alone does
	/// not post again.
	/// </summary>
	void OnFacebookLoginSucced()
	{	
		Debug.Log("workpanel sessionopened event callback ");
		if(onLogFcbPstImg)
		{
			onLogFcbPstImg = false;
			StartCoroutine(PostImgFacebook());
		}
	}
	
	void OnFacebookLoginFailed( Prime31.P31Error error )
	{
		Debug.Log("workpanel loginfailed event callback " + error.ToString());
		if(onLogFcbPstImg)
		{
			onLogFcbPstImg = false;
		}
	}
	
	void OnTwitterLoginSucced( string s)
	{	
		Debug.Log("workpanel twitter login succed event callback " + s);
		if(onLogTwtPstImg)
		{
			onLogTwtPstImg = false;
			PostImgTwt();
		}
	}
	
	void OnTwitterLoginFailed( string s )
	{	
		
		Debug.Log("workpanel twitter login failed event callback " + s);
		if(onLogTwtPstImg)
		{
			onLogTwtPstImg = false;
		}
	}
	
	#endregion
	
	#endregion
	#region Methods

	/// <summary>
	/// The old file is deleted first so that PostImgFacebook, which waits for the file to exist,
	/// reads the new capture and not a previous one.
	/// </summary>
	void CaptureScreenShot()
	{
			Time.timeScale = 0;
			Debug.Log("capture screenshot time 1" + Time.realtimeSinceStartup);
			System.IO.File.Delete(pathToImage);
			Application.CaptureScreenshot(screenshotFilename);
			Debug.Log("capture screenshot time 2" + Time.realtimeSinceStartup);
			Time.timeScale = 1;
	}
	
	void ImageCheckLog()
	{
		byte[] imgBytes = System.IO.File.ReadAllBytes(pathToImage);
		
		if(imgBytes == null)
		{
			Debug.LogWarning("bytes for image are null ");
		}
		else
		{
			Debug.Log("bytes for image are not null ");
		}
	}
	
	// The screenshot is written at the end of the frame that captures it.
	IEnumerator PostImgFacebook()
	{	
		// Polls once per frame until the file exists; if it never appears, the coroutine keeps
		// waiting.
		while (!System.IO.File.Exists(pathToImage))
		{
			yield return null;
		}
		byte[] imgBytes = System.IO.File.ReadAllBytes(pathToImage);
		
		// The result or error comes back through completionHandler.
		Facebook.instance.postImage(imgBytes, screenshotFilename, completionHandler);
	}
		
	/// <summary>
	/// Posts a fixed status text through TwitterCombo.
	/// </summary>
	void PostImgTwt()
	{
		TwitterCombo.postStatusUpdate("cccb 75!");
	}

	/// <summary>
	/// Read by CouldBeChanged. Tracking events, mode switches and Start all write it.
	/// </summary>
	public bool CanEnabledTips
	{
		get
		{
			return canEnableTips;
		}
		set
		{
			canEnableTips = value;
		}
	}

    private bool canEnableTips;
	
	public bool _tipsEnabled;
	/// <summary>
	/// Every assignment reapplies the renderers, even when the value does not change: true calls
	/// tipsEnabled, false calls tipsDisabled.
	/// </summary>
	private bool TipsEnabled
	{
		get
		{
			return _tipsEnabled;
		}
		set
		{
			_tipsEnabled = value;
			
			if(_tipsEnabled)
			{
				tipsEnabled();
			}
			else
			{
				tipsDisabled();
			}
		}
	}
	
	/// <summary>
	/// Mirrors the tracking state: true after a marker is found and false after it is lost.
	/// closeArticle re-enables swiping only when it is true.
	/// </summary>
	private bool Executed { get; set; }

	public bool ArticleEnabled { get; set; }
	
	/// <summary>
	/// When needTrackable is false (orbit mode), both cameras render. The AR camera's mask
	/// ~(1&lt;&lt;0 | 1&lt;&lt;9 | 1&lt;&lt;10 | 1&lt;&lt;12) keeps every layer except 0, 9, 10 and
	/// 12. Trackers are disabled, and the scene objects are placed for index 0. In AR mode, the
	/// dispatcher valve closes before the scene objects are unset, the orbit camera is off, and the
	/// mask (1&lt;&lt;13)-1 = 8191 covers layers 0 through 12.
	/// </summary>
	public void ActivateARModeStatus(bool needTrackable)
	{
		Debug.Log("ActivateARModeStatus  " + needTrackable);

		if(!needTrackable)
		{
			findTargetPanel.hide();
			
			SetTipsCamera(orbitCamera);
			
			arCamera.enabled = true;
			orbitCamera.enabled = true;
			arCamera.cullingMask =  ~(1 << 0 | 1 << 9 | 1 << 10 | 1 << 12);
			
			foreach(DefaultTrackableEventHandler dteh in trackableEventHandlers)
			{
				dteh.SetTrackableBehaviourStatus(false);
				dteh.enabled = false;
				dteh.GetComponent<ImageTargetBehaviour>().enabled = false;
			}
			ChangeTrackableObjectVisibility();
			CanEnabledTips = true;
			eBlockManager.SetActivePositionScaleCurrentSceneObjects(0);
			eBlockManager.DispatcherValve(true);
		}
		else
		{
			eBlockManager.DispatcherValve(false);
			eBlockManager.UnSetActivePositionScaleCurrentSceneObjects();
			findTargetPanel.show();

			SetTipsCamera(arCamera);

            arCamera.enabled = true;
            orbitCamera.enabled = false;
			arCamera.GetComponent<QCARBehaviour>().enabled = true;
            arCamera.cullingMask = (1 << 13) - 1;
	
			foreach(DefaultTrackableEventHandler dteh in trackableEventHandlers)
			{

				dteh.SetTrackableBehaviourStatus(true);
				dteh.enabled = true;
				dteh.GetComponent<ImageTargetBehaviour>().enabled = true;
			}
		
			ChangeTrackableObjectVisibility();
			
		}
	}
	/// <summary>
	/// Runs an orbit-style teardown and then an AR-style setup in one call, ending with the AR
	/// camera and trackers on and the orbit camera off. Unlike ActivateARModeStatus, it leaves
	/// culling masks, tip cameras and the dispatcher valve as they are.
	/// </summary>
	public void CameraDoubleSwitch ()
	{
			findTargetPanel.hide ();

			arCamera.enabled = false;
			orbitCamera.enabled = true;
			arCamera.GetComponent<QCARBehaviour>().enabled = false;
			
			
			foreach(DefaultTrackableEventHandler dteh in trackableEventHandlers)
			{
				dteh.enabled = false;
				dteh.GetComponent<ImageTargetBehaviour>().enabled = false;
			}
			ChangeTrackableObjectVisibility();
			CanEnabledTips = true;
			eBlockManager.SetActivePositionScaleCurrentSceneObjects(0);
			eBlockManager.UnSetActivePositionScaleCurrentSceneObjects();
			findTargetPanel.show();

			arCamera.enabled = true;
			orbitCamera.enabled = false;
			arCamera.GetComponent<QCARBehaviour>().enabled = true;
			
			foreach(DefaultTrackableEventHandler dteh in trackableEventHandlers)
			{
				dteh.enabled = true;
				dteh.GetComponent<ImageTargetBehaviour>().enabled = true;
			}
			
			ChangeTrackableObjectVisibility();
	}
	/// <summary>
	/// Only ever disables the MeshRenderer on each tracker object, in either mode; trackers without
	/// a MeshRenderer are skipped.
	/// </summary>
	public void ChangeTrackableObjectVisibility()
	{
		foreach(DefaultTrackableEventHandler dteb in trackableEventHandlers)
		{
			if(dteb.gameObject.GetComponent<MeshRenderer>() != null)
			{
				dteb.gameObject.GetComponent<MeshRenderer>().enabled = false;
			}
		}
	}
	
	void Update()
	{
		// Resets the article scroll once per orientation change, then stores the new orientation.
		if (previousDeviceOrientation != Input.deviceOrientation) {
			articlePanel.ResetScrollPosition ();
			previousDeviceOrientation = Input.deviceOrientation;
		}
	}
	
	
	/// <summary>
	/// Hides all tips, then shows the first nine only when the block manager is in phase 1. Any
	/// other phase leaves every tip hidden. Phase 1 needs at least nine entries in tipsPhases.
	/// </summary>
	public void tipsEnabled()
	{
		tipsDisabled();
		

		
		if (eBlockManager.phaseNumber == 1)
		{
			EBlockManager.SetAllChildrenRenderers(tipsPhases[0].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[1].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[2].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[3].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[4].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[5].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[6].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[7].gameObject, true, "nothing");
			EBlockManager.SetAllChildrenRenderers(tipsPhases[8].gameObject, true, "nothing");
		}
	}
	
	void ChangeTipsState (bool enabled)
	{
		TipsEnabled = enabled;	
	}
	

	
	/// <summary>
	/// Hides the renderers under every tipsPhases entry.
	/// </summary>
	public void tipsDisabled()
	{
		
		foreach (var phase in tipsPhases)
		{
			EBlockManager.SetAllChildrenRenderers(phase, false, "nothing");
		}
	}
	
	/// <summary>
	/// Unchecks the checkbox of whichever article is loaded; any type other than AboutUs maps to
	/// aboutProjectCB.
	/// </summary>
	void closeArticleButton()
	{
		
		if (articlePanel.ArticleType == ArticleType.AboutUs)
		{
			aboutUsCB.isChecked = false;
		}
		else
		{
			aboutProjectCB.isChecked = false;
		}

	}

	/// <summary>
	/// Closes the current article's checkbox first, then checks the other article's.
	/// </summary>
	void OnAboutProjectFromAboutUs()
	{
		closeArticleButton();
		aboutProjectCB.isChecked = true;
	}

	void OnAboutUsFromAboutProject()
	{
		closeArticleButton();
		aboutUsCB.isChecked = true;
	}

	/// <summary>
	/// Opening hides the main controls and shows the article controls, with only the link to the
	/// other article visible. It stops every tracker and forces a tracking-lost call on each, then
	/// loads the AboutUs text. The find-target hint is hidden last, after those tracking-lost
	/// calls.
	/// </summary>
	void OnAboutUsCB(bool val)
	{
		if(val)
		{
			tipsController.SetToggleState(false);			
			SwypeController.Instance.Executed = false;		
			NGUITools.SetActive(arController.gameObject, false);
			NGUITools.SetActive(tipsController.gameObject, false);
			NGUITools.SetActive(aboutUsCB.gameObject, false);
			NGUITools.SetActive(aboutProjectCB.gameObject, false);
			NGUITools.SetActive(fb.gameObject, false);
			
			NGUITools.SetActive(aboutProjectFromInside.gameObject, true);
			NGUITools.SetActive(aboutUsFromInside.gameObject, false);
			
			
			NGUITools.SetActive(zoomInButton, true);
			NGUITools.SetActive(zoomOutButton, true);
			NGUITools.SetActive(backButton, true);
			NGUITools.SetActive(navigationPanel, false);
			NGUITools.SetActive(articlePanel.gameObject, true);
			
			NGUITools.SetActive(urlButton.gameObject, true);
			
			foreach(var p in trackableEventHandlers)
			{
				p.SetTrackableBehaviourStatus(false);
				p.OnTrackingLost();
			}
			
			articlePanel.LoadArticleLabel(ArticleType.AboutUs);
			ArticleEnabled = true;
			articlePanel.ResetScrollPosition();

            findTargetPanel.hide();
		}
		else
		{
			closeArticle();
			ArticleEnabled = false;
		}
			
		if(ChangeArticleStatus != null)
		{
			ChangeArticleStatus(val);
		}
	}
	
	/// <summary>
	/// Mirrors OnAboutUsCB, but loads AboutProject and shows the inside link back to AboutUs
	/// instead.
	/// </summary>
	void OnAboutProjectCB(bool val)
	{
		if(val)
		{
			tipsController.SetToggleState(false);		
			SwypeController.Instance.Executed = false;		
			NGUITools.SetActive(arController.gameObject, false);
			NGUITools.SetActive(tipsController.gameObject, false);
			NGUITools.SetActive(aboutUsCB.gameObject, false);
			NGUITools.SetActive(aboutProjectCB.gameObject, false);
			NGUITools.SetActive(fb.gameObject, false);
			

			
			NGUITools.SetActive(aboutProjectFromInside.gameObject, false);
			NGUITools.SetActive(aboutUsFromInside.gameObject, true);
			

			NGUITools.SetActive(zoomInButton, true);
			NGUITools.SetActive(zoomOutButton, true);
			NGUITools.SetActive(backButton, true);
			NGUITools.SetActive(navigationPanel, false);
			NGUITools.SetActive(articlePanel.gameObject, true);
			
			NGUITools.SetActive(urlButton.gameObject, true);
			
			foreach(var p in trackableEventHandlers)
			{
				p.SetTrackableBehaviourStatus(false);
				p.OnTrackingLost();
			}
			
			articlePanel.LoadArticleLabel(ArticleType.AboutProject);

			ArticleEnabled = true;
			articlePanel.ResetScrollPosition();
			
			findTargetPanel.hide();
			
		}
		else
		{
			closeArticle();
				ArticleEnabled = false;
		}

		if(ChangeArticleStatus != null)
		{
			ChangeArticleStatus(val);
		}
	}
		
	
		
	/// <summary>
	/// Flips the static mode flag and applies the new mode at once.
	/// </summary>
	public void OnChangeView()
	{
		Debug.Log(" OnChangeView ");
		if(arEnabled)
		{
			arEnabled = false;
		}
		else
		{
			arEnabled = true;
		}
		
		
		ActivateARModeStatus(arEnabled);
		
		
	}

    void SetTipsCamera(Camera camera)
    {
        // Acts only in scene index 1 with a non-empty tipsPhases array; each entry must carry a
        // Tip component.
        if (Application.loadedLevel == 1 && tipsPhases != null && tipsPhases.Length > 0)
        {
            foreach (var phase in tipsPhases)
            {
                var tip = phase.GetComponent<Tip>();
                tip.target = camera.transform;
            }
        }
    }

    /// <summary>
    /// Restores the main controls and hides the article controls and texts, then turns tracker
    /// status back on. Swiping returns only if Executed is true.
    /// </summary>
    void closeArticle()
	{
		Debug.Log("  closeArticle ");
		
		if(Executed)
		{
			SwypeController.Instance.Executed = true;
		}
		NGUITools.SetActive(arController.gameObject, true);
		NGUITools.SetActive(tipsController.gameObject, true);
		NGUITools.SetActive(aboutUsCB.gameObject, true);
		NGUITools.SetActive(aboutProjectCB.gameObject, true);
		NGUITools.SetActive(fb.gameObject, true);
		
		NGUITools.SetActive(aboutProjectFromInside.gameObject, false);
		NGUITools.SetActive(aboutUsFromInside.gameObject, false);
		
		NGUITools.SetActive(zoomInButton, false);
		NGUITools.SetActive(zoomOutButton, false);
		NGUITools.SetActive(backButton, false);
		NGUITools.SetActive(navigationPanel, true);
		NGUITools.SetActive(articlePanel.gameObject, false);
		
		NGUITools.SetActive(urlButton.gameObject, false);
		
		
		articlePanel.CloseArticleLabel();
		
		foreach(var p in trackableEventHandlers)
		{
			p.SetTrackableBehaviourStatus(true);
		}
		
		
		// Two flips bring arEnabled back to its starting value while running both mode setups, so
		// the current mode is applied last. For example, starting in AR: orbit setup, then AR
		// setup.
		OnChangeView();
		OnChangeView();
	}

	void OnURLButton()
	{
        // The document opened depends on the loaded ArticleType; any type other than AboutUs gets
        // the second link.
        if (articlePanel.ArticleType == ArticleType.AboutUs)
        {
            Application.OpenURL("http://publisher.example/upload/about-company.pdf");
        }
        else
        {
            Application.OpenURL("http://publisher.example/upload/anniversary-company.pdf");
        }
    }
	
	/// <summary>
	/// Logs the error when there is one; otherwise it logs the returned result object.
	/// </summary>
	void completionHandler( string error, object result )
	{
		if( error != null )
		{
			Debug.LogError( error );
		}
		else
		{
			Prime31.Utils.logObject( result );
		}
	}
	/// <summary>
	/// Captures first so the upload coroutine has a file to wait for. Without a session, it marks a
	/// post as pending, starts login, and also starts one upload now; OnFacebookLoginSucced starts
	/// another if login succeeds.
	/// </summary>
	public void PasteScreenshotOnFacebook()
	{
		CaptureScreenShot();
		
		onLogFcbPstImg = false;
		bool fbSession = FacebookCombo.isSessionValid();
		if(!fbSession)
		{
			onLogFcbPstImg = true;
			
			FacebookCombo.login();
			
			StartCoroutine(PostImgFacebook());
		}
		else
		{
			StartCoroutine(PostImgFacebook());
		}
	}
	
	/// <summary>
	/// Captures the screen, then posts the status now whether or not a session exists. Without a
	/// session, it also marks a post as pending, so OnTwitterLoginSucced posts again after a
	/// successful login.
	/// </summary>
	public void PasteScreenshotOnTwitter()
	{
		CaptureScreenShot();
		
		onLogTwtPstImg = false;
		bool twtSession = TwitterCombo.isLoggedIn();
		if(!twtSession)
		{
			onLogTwtPstImg = true;
			
			TwitterCombo.showLoginDialog();
			
			PostImgTwt();
		}
		else
		{
			PostImgTwt();
		}
	}

	/// <summary>
	/// Returns the static mode flag shared by every WorkPanel.
	/// </summary>
	public bool IsArEnabled()
	{
		return arEnabled;
	}
	
	/// <summary>
	/// Returns false in AR mode until the first tracker has detected its marker, or whenever tips
	/// are blocked. For example, with AR on and no marker, it is false; in orbit mode, only
	/// CanEnabledTips decides. The first tracker is read only in AR mode.
	/// </summary>
	public bool CouldBeChanged()
	{
		if(arEnabled && !trackableEventHandlers[0].DetectedMarker)
		{
			return false;
		}
		
		if(!CanEnabledTips)
		{
			return false;
		}
		return true;
	}	
	#endregion
}
