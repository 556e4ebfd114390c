/*
 * Opens the configured url when OpenURL is invoked.
 */
using UnityEngine;

public class URLButton : MonoBehaviour 
{
	public string url;

	void OpenURL()
	{
		Application.OpenURL(url);
	}
}
