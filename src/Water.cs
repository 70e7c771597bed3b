using UnityEngine;

public class Water : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		// Only a car drowns; a collider without a Rigidbody or without a Car is let through.
		if(other.attachedRigidbody == null) {
			return;
		}
		Car car = other.attachedRigidbody.GetComponent<Car>();
		// beDestroy keeps a car that is already destroyed from drowning a second time.
		if(car != null && !car.beDestroy) {
			car.Drowned();
		}
	}
}
