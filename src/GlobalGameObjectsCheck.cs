/*
 * Offers CheckDistance, whose body is empty, so calling it has no effect.
 */
using UnityEngine;

public class GlobalGameObjectsCheck : MonoBehaviour {

	public void CheckDistance (GameObjectCheck gameObjectCheck) {

	}
}
