/*
 * Each frame, checks the phase checkbox that matches the loaded scene index, 1 to 4; any other
 * index changes nothing, and no checkbox is unchecked here.
 */
using UnityEngine;

public class NavigationPanel : MonoBehaviour 
{

	public EBlockManager eBlockManager;
	public UICheckbox firstPhaseCB, secondPhaseCB, thirdPhaseCB, fourthPhaseCB;
	
	
	// Update is called once per frame
	void Update () 
	{
		if (Application.loadedLevel == 1)
			firstPhaseCB.isChecked = true;
		else if (Application.loadedLevel == 2)
			secondPhaseCB.isChecked = true;
		else if (Application.loadedLevel == 3)
			thirdPhaseCB.isChecked = true;
		else if (Application.loadedLevel == 4)
			fourthPhaseCB.isChecked = true;
	}
}
