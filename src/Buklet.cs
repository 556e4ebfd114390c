using UnityEngine;


public class Buklet : MonoBehaviour 
{

	// Update is called once per frame
	private void Update () 
	{
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, 1f);
	}
}
