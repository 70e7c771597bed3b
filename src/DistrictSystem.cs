/*
 * Posts a broadcast when the player enters a different district. The last district is remembered,
 * so re-entering it stays silent until Reset sets it back to None.
 */
using UnityEngine;

public class DistrictSystem : MonoBehaviour {
	[SerializeField]
	private BroadcastSystem broadcastSystem;
	private DistrictName oldPlayerDistrict;
	
	public void Reset()
	{
		oldPlayerDistrict = DistrictName.None;
	}
	
	public void PlayerEnterNewDistrict(DistrictName newPlayerDistrict)
	{
		if(oldPlayerDistrict != newPlayerDistrict)
		{
			oldPlayerDistrict = newPlayerDistrict;
			broadcastSystem.AddNewBroadcastMessage("你已进入" + newPlayerDistrict + "地区");
		}
	}
}
