using UnityEngine;

public class District : MonoBehaviour {
	[SerializeField]
	private DistrictSystem districtSystem;
	[SerializeField]
	private DistrictName districtName;
	
	private void OnTriggerEnter(Collider other)
	{
		// Only a car entering counts; a body without a Rigidbody or without a Car is let through.
		Car car = other.attachedRigidbody != null ? other.attachedRigidbody.GetComponent<Car>() : null;
		// AI cars never trigger district messages.
		if(car != null && !car.isAI)
		{
			districtSystem.PlayerEnterNewDistrict(districtName);
		}
	}
}
