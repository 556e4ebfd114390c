/*
 * Splash-scene loader: one second after being enabled, it loads the scene index held in the static
 * SceneToLoad.sceneToLoad.
 */
using UnityEngine;

public class SceneDelayLoader : MonoBehaviour
{
	private int stretchCallCounter = 0;
	private string debugStr = string.Empty;

	public void OnEnable()
	{
		// Invoke finds LoadScene by name, so renaming the method stops the load.
		Invoke("LoadScene", 1f);
	}

	private void LoadScene()
	{
		Application.LoadLevel(SceneToLoad.sceneToLoad);
	}

	private void OnGUI()
	{
	}
}

public static class SceneToLoad
{
	public static int sceneToLoad = 1;
}
