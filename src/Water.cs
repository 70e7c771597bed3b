using UnityEngine;

public class Water : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		// Assumes every collider entering has an attached Rigidbody with a Car; anything else
		// fails here.
		Car car = other.attachedRigidbody.GetComponent<Car>();
		// beDestroy keeps a car that is already destroyed from drowning a second time.
		if(!car.beDestroy) {
			car.Drowned();
		}
	}
}
