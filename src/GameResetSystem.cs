/*
 * Starts and resets a round. ActiveAll switches on the spawners, the event simulation and the
 * camera. ResetAll destroys every tracked car, item and experience light point, then returns those
 * systems, plus the broadcast, kill and combo systems, to their reset state. The tracking lists
 * and the check-in counter are static, so spawned objects can register without a reference.
 * RandomMapAndShow starts the chain that places the camera, finds a spawn point, creates the
 * player and swaps the logo for the start button.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameResetSystem : MonoBehaviour
{
	public delegate void DelegateFindInstantiatePoint();
	/// <summary>
	/// Matches MoveCameraAndInstantiatePlayer, which is passed to
	/// PlayerCreater.FindInstantiatePoint as the callback that receives the chosen point.
	/// </summary>
	public delegate void DelegateMoveCameraAndInstantiatePlayer(Vector3 randomPosition);
	public delegate void DelegatePresetPlant();

	[SerializeField]
	private ExpCreater expCreater;
	[SerializeField]
	private HeartCreater heartCreater;
	[SerializeField]
	private CarCreater carCreater;

	[SerializeField]
	private SimulationEventSystem simulationEventSystem;
	[SerializeField]
	private GameCamera gameCamera;

	[SerializeField]
	private BroadcastSystem broadcastSystem;
	[SerializeField]
	private KillSystem killSystem;
	[SerializeField]
	private HitsComboSystem hitsComboSystem;

	[SerializeField]
	private PlayerCreater playerCreater;
	[SerializeField]
	private MapsManager mapsManager;
	[SerializeField]
	private PlantAndStoneCreater plantAndStoneCreater;
	[SerializeField]
	private GameManager gameManager;

	[SerializeField]
	private Vector3 centerPosition;
	[SerializeField]
	private Vector3 randomPosition;
	[SerializeField]
	private Vector2 mapSizeX = new Vector2 (0F, 4000F);
	[SerializeField]
	private Vector2 mapSizeZ = new Vector2 (0F, 4000F);


	public static List<Car> cars = new List<Car>();
	private static List<GameItem> gameItems = new List<GameItem>();
	private static List<ExpLightPoint> expLightPoints = new List<ExpLightPoint>();
	/// <summary>
	/// Counts only light points registered with isCheckIn true, so it can be lower than
	/// expLightPoints.Count.
	/// </summary>
	private static int expLightPointCheckInCount;

	public void ActiveAll()
	{
		expCreater.Active();
		heartCreater.Active();
		carCreater.Active();
		
		simulationEventSystem.Active();
		gameCamera.Active();
	}
	
	public void ResetAll()
	{
		expLightPointCheckInCount = 0;
		PlayerManageSystem.Reset ();
		ClearAllObj();
		
		expCreater.Reset();
		heartCreater.Reset();
		carCreater.Reset();
		
		simulationEventSystem.Reset();
		gameCamera.Reset();

		broadcastSystem.Reset ();
		killSystem.Reset ();
		hitsComboSystem.Reset ();
	}
	
	public static void AddNewCar(Car car)
	{
		cars.Add(car);
	}

	public static void RemoveCar(Car car)
	{
		cars.Remove(car);
	}
	
	
	public static void AddNewGameItem(GameItem gameItem)
	{
		gameItems.Add(gameItem);
	}

	public static void CheckInExpLightPoint(ExpLightPoint expLightPoint, bool isCheckIn)
	{
		// Every light point is added to the list whatever the flag says. Check-out must pass the
		// same flag as check-in, or the counter stops matching the list.
		expLightPoints.Add (expLightPoint);
		if (isCheckIn)
		{
			expLightPointCheckInCount ++;
		}
	}

	public static void CheckOutExpLightPoint(ExpLightPoint expLightPoint, bool isCheckIn)
	{
		expLightPoints.Remove (expLightPoint);
		if(isCheckIn)
		{
			expLightPointCheckInCount --;
		}
	}

	public static int GetExpLightPointCheckInCount()
	{
		return expLightPointCheckInCount;
	}


	public static int GetCarCount()
	{
		return cars.Count;
	}

	public static int GetGameItemCount()
	{
		return gameItems.Count;
	}

	public static void ClearAllObj()
	{
		if(cars.Count > 0)
		{
			foreach(Car car in cars)
			{
				// Entries already destroyed elsewhere compare as null in Unity and are skipped.
				// The list is cleared afterwards in every case.
				if(car)
				{
					car.ForceDestroyObj();
				}
			}
		}
		cars.Clear ();

		if(gameItems.Count > 0)
		{
			foreach(GameItem gameItem in gameItems)
			{
				if(gameItem)
				{
					gameItem.DestroyObj();
				}
			}
		}
		gameItems.Clear ();

		if(expLightPoints.Count > 0)
		{
			foreach(ExpLightPoint expLightPoint in expLightPoints)
			{
				if(expLightPoint)
				{
					expLightPoint.ForceDestroyObj();
				}
			}
		}
		expLightPoints.Clear ();
	}


	public void RandomMapAndShow()
	{
		// The centre keeps 1000 units from each map edge and uses only the upper bounds: with the
		// default 4000 sizes, x and z fall between 1000 and 3000, and y is 0.
		centerPosition = new Vector3 (Random.Range (1000F, mapSizeX.y-1000F), 0F, Random.Range (1000F, mapSizeZ.y-1000F));
		randomPosition = centerPosition;
		
		gameCamera.SetPosition (randomPosition);
		FindInstantiatePoint();
	}
	
	private void PresetPlant()
	{
		FindInstantiatePoint();
	}
	
	private void FindInstantiatePoint()
	{
		// Control continues in the callback, which PlayerCreater calls with the point it picks.
		playerCreater.FindInstantiatePoint (randomPosition, MoveCameraAndInstantiatePlayer);
	}
	
	private void MoveCameraAndInstantiatePlayer(Vector3 _randomPosition)
	{
		playerCreater.CreatePlayer(_randomPosition);
		CloseLogo();
	}
	
	private void CloseLogo()
	{
		gameManager.DestroyLogo();
		gameManager.StartGameButtonOpen();
	}
}
