using UnityEngine;

public class District : MonoBehaviour {
	[SerializeField]
	private DistrictSystem districtSystem;
	[SerializeField]
	private DistrictName districtName;
	
	private void OnTriggerEnter(Collider other)
	{
		if(!other.attachedRigidbody.GetComponent<Car>().isAI)
		{
			districtSystem.PlayerEnterNewDistrict(districtName);
		}
	}
}
