/*
 * Keeps a stack of inactive copies of one prefab so objects can be reused instead of being created
 * and destroyed each time. Start fills the bottom slots, Spawn takes from the top and activates
 * the object, and Recycle pushes a returned object back while there is room. When the stack is
 * empty, Spawn creates a new instance. When the stack is full, Recycle destroys the object.
 */
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
	public GameObject objPrefab;
	public int initializationCount;
	public int maxInitializationCount;
	
	[SerializeField]
	public GameObject[] gameObjects;
	/// <summary>
	/// index is the number of filled slots and also the next free slot: entries below it are pooled
	/// objects, and slots at or above it are left null once they have been handed out.
	/// </summary>
	[SerializeField]
	public int index;
	
	private GameObject tempObj;
	private void Start()
	{
		// Example: with a maximum of 10 and an initial count of 3, slots 0 to 2 hold inactive
		// copies and index ends at 3.
		gameObjects = new GameObject[maxInitializationCount];
		while(index < initializationCount)
		{
			tempObj = Instantiate(objPrefab);
			gameObjects[index++] = tempObj;
			tempObj.SetActive(false);
		}
	}

	public GameObject Spawn()
	{
		if(index == 0)
		{
			tempObj = Instantiate(objPrefab);
			return tempObj;
		}

		// Takes the top slot: with index 3 it reads slot 2 and leaves index at 2. A pooled object
		// that was destroyed elsewhere reads as null in Unity and is replaced by a new instance.
		tempObj = gameObjects[--index];
		if(tempObj == null)
		{
			tempObj = Instantiate(objPrefab);
		}
		tempObj.SetActive(true);
		// Clearing the slot stops the pool from holding a reference to an object that is now in
		// use.
		gameObjects[index] = null;
		
		return tempObj;
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		if(index == 0)
		{
			tempObj = Instantiate(objPrefab);
			
			// Because the object is deactivated before it is moved and reactivated after, its
			// enable-time code runs with the requested position and rotation.
			tempObj.SetActive(false);
			tempObj.transform.position = position;
			tempObj.transform.rotation = rotation;
			tempObj.SetActive(true);
			
			return tempObj;
		}
		
		tempObj = gameObjects[--index];
		if(tempObj == null)
		{
			tempObj = Instantiate(objPrefab);
		}
		
		tempObj.transform.position = position;
		tempObj.transform.rotation = rotation;
		tempObj.SetActive(true);
		gameObjects[index] = null;
		
		return tempObj;
	}

	public GameObject Spawn(Vector3 position, Vector3 eulerAngles)
	{
		if(index == 0)
		{
			tempObj = Instantiate(objPrefab);
			
			tempObj.SetActive(false);
			tempObj.transform.position = position;
			tempObj.transform.eulerAngles = eulerAngles;
			tempObj.SetActive(true);
			
			return tempObj;
		}
		
		tempObj = gameObjects[--index];
		if(tempObj == null)
		{
			tempObj = Instantiate(objPrefab);
		}
		
		tempObj.transform.position = position;
		tempObj.transform.eulerAngles = eulerAngles;
		tempObj.SetActive(true);
		gameObjects[index] = null;
		
		return tempObj;
	}

	public void Recycle(GameObject obj)
	{
		// Room is checked against the array length, so with a maximum of 10 and index at 10 the
		// returned object is destroyed instead of stored.
		if(index < gameObjects.Length)
		{
			gameObjects[index++] = obj;
			obj.SetActive(false);
		}
		else
		{
			Destroy(obj);
		}
		return;
	}
}
