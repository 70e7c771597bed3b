/*
 * Takes a PlaneUIs from the shared pool and parents it under this object at unit scale.
 */
using UnityEngine;

public class PlaneUIsManager : MonoBehaviour {
	public PlaneUIs InstantiatePlayerUIs(){
		PlaneUIs planeUIs = GamePool.planeUIsPool.Spawn().GetComponent<PlaneUIs>();
		planeUIs.transform.parent = transform;
		planeUIs.transform.localScale = Vector3.one;
		return planeUIs;
	}
}
