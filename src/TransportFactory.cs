/*
 * Instantiates vehicle prefabs at a waypoint root's position and rotation and names each copy
 * after its prefab with a counter suffix. Each copy is parented under the scene object named
 * ImageTarget when one exists. Trains use a random prefab, planes the prefab matching their
 * creation count, boxes always the first prefab, and cars a prefab chosen by route number and
 * scene.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class TransportFactory : MonoBehaviour
{
	

	public GameObject[] trainPrefabs;
	public GameObject[] autoPrefabs;
	public GameObject[] boingPrefabs;
	public GameObject[] boxPrefabs;
	
	int trainCounter = 0;
	int autoCounter = 0;
	int boingCounter = 0;
	int boxCounter = 0;

	/// <summary>
	/// Box numbering is not reset here.
	/// </summary>
	public void ResetCounters()
	{
		trainCounter = 0;
		autoCounter = 0;
		boingCounter = 0;
	}

	public Train CreateTrain(GameObject waypointRoot)
	{
		trainCounter++;
		GameObject original = PickRandomPrefab(trainPrefabs);


		
		GameObject newTrain = CreateObjectFromPrefab(original, waypointRoot, trainCounter);
		Train train = newTrain.GetComponent<Train>();

		
		return train;
	}

	/// <summary>
	/// The nth plane since the last reset uses boingPrefabs[n-1], so three planes use entries 0, 1
	/// and 2.
	/// </summary>
	public Boing CreateBoing(GameObject waypointRoot)
	{
		boingCounter++;
		GameObject original = boingPrefabs[boingCounter - 1];
		GameObject newBoing = CreateObjectFromPrefab(original, waypointRoot, boingCounter);

		return newBoing.GetComponent<Boing>();
	}
	
	/// <summary>
	/// Numbers boxes 1 to 10, wrapping after 10, and writes the number into the Box component as
	/// well as the name.
	/// </summary>
	public Box CreateBox(GameObject waypointRoot)
	{
		boxCounter++;
		if (boxCounter == 11)
		{
			boxCounter = 1;
		}
		GameObject original = boxPrefabs[0];
		GameObject newObject =Instantiate(original, waypointRoot.transform.position, waypointRoot.transform.rotation) as GameObject;
		
		newObject.gameObject.name = original.name + "_" + boxCounter;
		GameObject target = GameObject.Find("ImageTarget");
		if (target!=null)
		{
			newObject.gameObject.transform.parent = target.transform;
		}

		Box box = newObject.GetComponent<Box>();
		box.number = boxCounter;
		return box;
	}

	/// <summary>
	/// Scenes 1 and 3 alternate two prefabs by route parity, e.g. route 3 uses prefab 1; scene 2
	/// uses one prefab per route.
	/// </summary>
	public Auto CreateAuto(GameObject waypointRoot,int autoNumber)
	{
		autoCounter++;
		GameObject original = null;
		GameObject newAuto = null;
		if (Application.loadedLevel == 1||Application.loadedLevel==3)
		{
			 autoNumber = autoNumber%2;
			original = PickPrefabByNum(autoPrefabs,autoNumber);
				newAuto = CreateObjectFromPrefab(original, waypointRoot, autoCounter);    
		}
		else if (Application.loadedLevel == 2)
		{
			original = PickPrefabByNum(autoPrefabs,autoNumber);
			newAuto = CreateObjectFromPrefab(original, waypointRoot, autoCounter);
		}
		
		
		return newAuto.GetComponent<Auto>();
	}
	GameObject PickRandomPrefab(GameObject[] prefabs)
	{
		// Random.Range with int arguments excludes the upper bound, so any index it returns is
		// within the array.
		int random = Random.Range(0, prefabs.Length);
		return prefabs[random];
	}
	GameObject PickPrefabByNum(GameObject[] prefabs, int num)
	{
		return prefabs[num];
	}
	
	GameObject CreateObjectFromPrefab(GameObject original, GameObject waypointRoot, int id)
	{

		// Instantiate returns Object, so the cast is needed to get a GameObject.
		GameObject newObject =
			Instantiate(original,  waypointRoot.transform.position, waypointRoot.transform.rotation) as GameObject;
		
		newObject.gameObject.name = original.name + "_" + id;
		GameObject target = GameObject.Find("ImageTarget");
		if (target != null)
		{
			newObject.gameObject.transform.parent = target.transform;
		}
		return newObject;
	}

	
}
