using UnityEngine;

public class PlaneUIsManager : MonoBehaviour {
	/// <summary>
	/// Reuses a pooled UI and parents it here; scale is reset because reparenting can change it.
	/// </summary>
	public PlaneUIs InstantiatePlayerUIs(){
		PlaneUIs obj = GamePool.planeUIsPool.Spawn().GetComponent<PlaneUIs>();
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		return obj;
	}
}
