/*
 * Spawns the local player's car and replaces it when the car or the spawn point changes.
 * CreatePlayer stores the spawn point and PlayerCarChange reuses the last one; both destroy any
 * existing car before InstantiateCar builds the new one.
 */
using UnityEngine;

public class PlayerCreater : MonoBehaviour {

	[SerializeField] GameObject[] car_Prefabs;
	[SerializeField] public Car nowCar;
	
	public Vector3 instantiatePoint;

	[SerializeField] 
	MapsManager mapsManager;
	
	[SerializeField]
	GameCamera gameCamera;

	RaycastHit rayHit;

	[SerializeField] 
	LayerMask layer;

	[SerializeField] 
	Vector2 instantiateRangeX = new Vector2(100.0f, 2900.0f);

	[SerializeField] 
	Vector2 instantiateRangeZ = new Vector2(100.0f, 2900.0f);

	[SerializeField] 
	Vector2 mapSizeX = new Vector2(0.0f, 4000.0f);
	[SerializeField] 
	Vector2 mapSizeZ = new Vector2(0.0f, 4000.0f);

	public void ActivePlayerControl(){
		nowCar.ActivePlayerControl();
	}

	public void PlayerCarChange(){
		// A destroyed Unity object tests false here, so a car that is already gone is skipped.
		if(nowCar){
			nowCar.ForceDestroyObj();
		}
		InstantiateCar();
	}

	public void CreatePlayer(
		Vector3 _position
		)
	{
		instantiatePoint = _position;
		
		if(nowCar){
			nowCar.ForceDestroyObj();
		}
		InstantiateCar();
	}

	void InstantiateCar(){
		Vector3 createPoint = instantiatePoint;
		// The stored point keeps its x and z, but the car always spawns 200 units up.
		createPoint.y = 200.0f;

		// The prefab index comes from the saved PlayerInformation.UsingCarIndex, so it must lie
		// within car_Prefabs.
		GameObject carObj = Instantiate(car_Prefabs[PlayerInformation.UsingCarIndex], createPoint, Quaternion.identity) as GameObject;
		nowCar = carObj.GetComponent<Car>();
		nowCar.Initialize(false/*isAI*/, PlayerManageSystem.myID, 
			PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).name, 
		                  0, 100.0f, AIFeature.Normal);
	}

	public void FindInstantiatePoint(Vector3 centerPosition
		, GameResetSystem.DelegateMoveCameraAndInstantiatePlayer MoveCameraAndInstantiatePlayer)
	{
		MoveCameraAndInstantiatePlayer(centerPosition);
	}
}
