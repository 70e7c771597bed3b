/*
 * Spawns AI opponent cars around the object tagged GameCamera. Active starts polling once per
 * second for that object, and also once per second moves a marker 600 units ahead along its last
 * direction of travel. It then starts a spawn loop that reschedules itself. InstantiateCar checks
 * the limits and either starts a spawn coroutine or invokes itself again later, and each coroutine
 * path ends by scheduling the next InstantiateCar. FindInstantiatePoint returns its result through
 * the shared instantiatePoint field, which callers read after yielding on it.
 */
using UnityEngine;
using System.Collections;
using GameSystem;

public class CarCreater : MonoBehaviour 
{
	private Transform player;
	[SerializeField]private GameObject[] cars;
	private RaycastHit rayHit;
	[SerializeField]private LayerMask layer;
	private Vector3 instantiatePoint;
	private Vector3 playerLastPosition;
	[SerializeField]private Vector2 instantiateRangeX = new Vector2(100, 2900);
	[SerializeField]private Vector2 instantiateRangeZ = new Vector2(100, 2900);
	[SerializeField]private Transform instantiatePointGO;
	private bool isFirst = true;
	
	public void Active()
	{
		InvokeRepeating("FindPlayer", 1, 1);
		InvokeRepeating("SetInstantiatePointGOPosition", 1, 1);
		InstantiateCar();
	}
	
	public void Reset()
	{
		CancelInvoke("InstantiateCar");
		CancelInvoke("SetInstantiatePointGOPosition");
		// A spawn still searching for a point would schedule the next one after the reset.
		StopAllCoroutines();
		isFirst = true;
	}
	
	private void SetInstantiatePointGOPosition()
	{
		if(player)
		{
			// The direction comes from the position sampled one second earlier. A move from
			// (0,0,0) to (30,0,40) gives (0.6,0,0.8), which puts the marker 360, 0, 480 away from
			// the player. If the player has not moved, the direction is zero and the marker sits
			// on the player.
			instantiatePointGO.position = (player.position - playerLastPosition).normalized * 600 + player.position;
			playerLastPosition = player.position;
		}
	}
	
	private void FindPlayer()
	{
		GameObject gameCamera = GameObject.FindWithTag("GameCamera");
		if(gameCamera != null)
		{
			player = gameCamera.transform;
			CancelInvoke("FindPlayer");
		}
	}
	
	private void InstantiateCar()
	{
		// No spawn beyond 5 cars, when 2 others are already near the player, or when every opponent
		// is already in play.
		if(GameManager.gameState == GameState.Start && player && GameResetSystem.cars.Count < 5 && !CheckPlanesInTheRange() && PlayerManageSystem.HasOpponentOutOfPlay())
		{
			StartCoroutine(InstantiateCar2());
		}
		else
		{
			// While isFirst is set, the check is retried every second instead of every 2.5 to 5
			// seconds.
			if(isFirst)Invoke("InstantiateCar", 1);
			else Invoke("InstantiateCar", Random.Range(2.5f, 5.0f));
		}
	}
	
	private bool CheckPlanesInTheRange()
	{
		int i;
		int count = 0;
		
		// Starts at index 1, so the first entry in the list is never counted. 160000 is 400
		// squared, so this counts cars within 400 units and stops at 2.
		for(i = 1; i < GameResetSystem.cars.Count; i++)
		{
			if((GameResetSystem.cars[i].transform.position - player.position).sqrMagnitude < 160000)
			{
				count++;
				if(count == 2)break;
			}
		}
		
		if(count == 2)
		{
			return true;
		}
		return false;
	}
	
	private IEnumerator InstantiateCar2()
	{
		// A coin flip chooses between a ring of radius 350 around the player and a ring of radius
		// 150 around the marker ahead.
		if(Random.Range(0, 2) == 0)
		{
			yield return StartCoroutine(FindInstantiatePoint(player, 350));
			if(!IsOutRange(instantiatePoint))
			{
				// The point search spans frames, so the game state is checked again after it. A
				// paused game still spawns.
				if(GameManager.gameState == GameState.Start || GameManager.gameState == GameState.Pause)
				{
					Vector3 position = instantiatePoint;
					position.y = 200;
					
					PlayerInfo playerInfo;
					playerInfo = PlayerManageSystem.GetRandomPlayerInfo();
					// The prefab is chosen by the index stored in the randomly picked player's
					// info. The car is dropped from height 200 with a random heading.
					GameObject newCar = Instantiate(cars[playerInfo.usingPlaneIndex], position, Quaternion.identity) as GameObject;
					
					newCar.GetComponent<Car>().Initialize(
						true,
						playerInfo.id,
						playerInfo.name,
						playerInfo.score,
						100,
						playerInfo.aiFeature
					);
					
					newCar.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
				}
			}
			// This branch schedules the next spawn whether or not a point was found.
			Invoke("InstantiateCar", Random.Range(2.5f, 5.0f));
		}
		else
		{
			//InstantiateCarTowardsPlane
			yield return StartCoroutine(FindInstantiatePoint(instantiatePointGO, 150));
			if(!IsOutRange(instantiatePoint))
			{
				if(GameManager.gameState == GameState.Start || GameManager.gameState == GameState.Pause)
				{
					Vector3 position = instantiatePoint;
					position.y = 200;
					
					PlayerInfo playerInfo;
					playerInfo = PlayerManageSystem.GetRandomPlayerInfo();
					GameObject newCar = Instantiate(cars[playerInfo.usingPlaneIndex], position, Quaternion.identity) as GameObject;
					
					newCar.GetComponent<Car>().Initialize(
						true,
						playerInfo.id,
						playerInfo.name,
						playerInfo.score,
						100,
						playerInfo.aiFeature
					);
					newCar.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
				}
				
				Invoke("InstantiateCar", Random.Range(2.5f, 5));
			}
			else
			{
				// A failed search around the marker retries sooner, after 1.25 to 2.5 seconds.
				Invoke("InstantiateCar", Random.Range(1.25f, 2.5f));
			}
		}
	}
	
	private IEnumerator FindInstantiatePoint(Transform target, int range)
	{
		Vector3 randomPosition = Vector3.zero;
		bool finish = false;
		int failCount = 0;
		
		// Takes one sample per frame and gives up after 10 out-of-range samples. In that case the
		// last rejected sample is written to instantiatePoint, and callers reject it again through
		// IsOutRange.
		while(!finish)
		{
			randomPosition = MyRandom.SpheresSideRandomPoint2D(range) + target.position;
			
			if(!IsOutRange(randomPosition))
			{
				randomPosition.y = 200;
				finish = true;
			}
			else
			{
				failCount++;
			}
			
			if(failCount >= 10)
			{
				break;
			}
			
			yield return null;
		}
		
		instantiatePoint = randomPosition;
	}
	
	private bool IsOutRange(Vector3 position)
	{
		// The bounds are inclusive: with the default range, x of exactly 100 or 2900 is inside,
		// while 99.9 or 3000 is out.
		if(position.x < instantiateRangeX.x || position.x > instantiateRangeX.y)
		{
			return true;
		}
		if(position.z < instantiateRangeZ.x || position.z > instantiateRangeZ.y)
		{
			return true;
		}
		
		return false;
	}
}
