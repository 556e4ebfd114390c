/*
 * Shows a marker hint (label and sprite) while AR tracking is lost and hides it once tracking is
 * found; show and hide do nothing unless both objects are assigned.
 */
using UnityEngine;

public class FindTargetPanel : MonoBehaviour {
	
	public WorkPanel workPanel;
	public GameObject article;
	public GameObject label, sprite;
	public string url;
	
	public DefaultTrackableEventHandler trackableEventHandler;

	void Start () 
	{
	}
	
	private bool Activated {get;set;}
	
	public void OnTrackingFound()
	{
		Activated = false;
		hide();
	}
	
	public void OnTrackingLost()
	{
		// The hint reappears only in AR mode, as reported by workPanel.
		if(workPanel.IsArEnabled())
		{
			show();
		}
		Activated = true;
	}
	
	public void show()
	{
		if(label != null && sprite != null)
		{
			NGUITools.SetActive(label, true);
			NGUITools.SetActive(sprite, true);
		}
	}
	
	public void hide()
	{
		if(label != null && sprite != null)
		{
			NGUITools.SetActive(label, false);
			NGUITools.SetActive(sprite, false);
		}
	}

	/// <summary>
	/// Opens url only while the article is closed and the hint label is visible.
	/// </summary>
	void OnOpenMarkerButton()
	{
		if(article.activeSelf)
		{
			return;
		}
		if(label != null && sprite != null && label.activeSelf)
		{
			Application.OpenURL(url);
		}
	}
}
