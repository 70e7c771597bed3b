/*
 * Spawns experience light points from a pool in two ways. Active starts a self-rescheduling loop:
 * every 0.05 seconds InstantiateItem works out how many points the elapsed time calls for. It
 * places them around a marker that is moved 256 units ahead along the GameCamera object's last
 * second of travel. The public InstantiateItem overload instead scatters a fixed count around a
 * given position and can find each point over several frames. Both paths read instantiatePoint
 * straight after a finder writes it, and both skip points outside the X and Z ranges.
 */
using UnityEngine;
using System.Collections;

public class ExpCreater : MonoBehaviour {
	[SerializeField]
	private Transform player;
	[SerializeField]
	private Transform instantiatePointGO;
	private RaycastHit rayHit;
	[SerializeField]
	private LayerMask layer;
	
	/// <summary>
	/// A point is rejected when its x or z lies outside the x to y span of these ranges.
	/// </summary>
	[SerializeField]
	private Vector2 instantiateRangeX = new Vector2(100f,2900f);
	[SerializeField]
	private Vector2 instantiateRangeZ = new Vector2(100f,2900f);
	private Vector3 instantiatePoint;
	
	private WeaponsAndItemsDepot weaponsAndItemsDepot;
	
	private GameCamera gameCamera;
	
	private float lastInstantiateTime;
	private Vector3 playerLastPosition;
	
	public void Active()
	{
		if(!gameCamera)
		{
			gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
		}
		lastInstantiateTime = Time.time;
		// FindPlayer looks up the GameCamera-tagged object and stops repeating once it is found.
		InvokeRepeating("FindPlayer",1f,1f);
		InvokeRepeating("SetInstantiatePointGOPosition",1f,1f);
		// Starts the spawn loop, which schedules its own next tick from then on.
		Invoke("InstantiateItem",0.05f);
	}
	
	public void Reset()
	{
		CancelInvoke("InstantiateItem");
		CancelInvoke("SetInstantiatePointGOPosition");
	}
	
	//查找玩家
	private void FindPlayer()
	{
		GameObject player_GO = GameObject.FindWithTag("GameCamera");
		if(player_GO != null)
		{
			player = player_GO.transform;
			CancelInvoke("FindPlayer");
		}
	}
	
	//设置经验点生成点位置
	private void SetInstantiatePointGOPosition()
	{
		if(player)
		{
			// The marker goes 256 units ahead along the direction moved since the last tick. With
			// no movement the normalized vector is zero and the marker sits on the player.
			instantiatePointGO.position = (player.position - playerLastPosition).normalized * 256f + player.position;
			playerLastPosition = player.position;
		}
	}
	
	//计算需要生成的数量
	private void InstantiateItem()
	{
		if(GameManager.gameState == GameState.Start)
		{
			// The count catches up for late calls: 0.12 seconds elapsed gives RoundToInt(2.4),
			// which is 2 points, while a 0.02-second gap gives 0.
			float time = Time.time - lastInstantiateTime;
			int count = Mathf.RoundToInt(time / 0.05f);		
			lastInstantiateTime = Time.time;

			// Spawning pauses while 200 or more checked-in points exist, and the loop keeps
			// polling every 0.05 seconds.
			if(player && GameResetSystem.GetExpLightPointCheckInCount() < 200)
			{
				StartCoroutine(InstantiateItem2(count, true));
			}
			else
			{
				Invoke("InstantiateItem",0.05f);
			}
		}
		else
		{
			// Resetting the timestamp outside the Start state keeps a backlog from being spawned
			// when play resumes.
			lastInstantiateTime = Time.time;
			Invoke("InstantiateItem",0.05f);
		}
	}

	//循环生成
	private IEnumerator InstantiateItem2(int count, bool isCheckIn)
	{
		while(count > 0)
		{
			// Searches 0 to 750 units around the marker. When all ten tries fail, the point
			// becomes zero, which the default ranges reject, so nothing spawns for that count.
			FindInstantiatePoint2(instantiatePointGO.position, 0, 750);

			if(!weaponsAndItemsDepot)
			{
				weaponsAndItemsDepot = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>();
			}
			
			if(!IsOutRange(instantiatePoint))
			{
				GameObject item = GamePool.expLightPointPool.Spawn();
				
				if(!gameCamera)
				{
					gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
				}
				// These points use the marker as their target, so their distance check measures
				// from the spawn marker.
				item.GetComponent<ExpLightPoint>().Initialized(instantiatePointGO, isCheckIn);
				// The height is forced to 200 whatever the finder returned.
				instantiatePoint.y = 200f;
				item.transform.position = instantiatePoint;
			}
			--count;
		}

		// The next tick is scheduled only after the whole batch is placed, since nothing yields
		// before this.
		Invoke("InstantiateItem",0.05f);
		
		yield return null;
	}
	
	//循环生成
	public void InstantiateItem(Vector3 instantiatePosition,int minRange,int maxRange, int count, bool isOneByOneInstantiaze, bool isCheckIn)
	{
		gameObject.SetActive(true);
		StartCoroutine(InstantiateItem2(instantiatePosition,minRange,maxRange,count, isOneByOneInstantiaze, isCheckIn));
	}

	//循环生成
	private IEnumerator InstantiateItem2(Vector3 instantiatePosition,int minRange,int maxRange, int count, bool isOneByOneInstantiaze, bool isCheckIn)
	{
		while(count > 0)
		{
			if(isOneByOneInstantiaze)
			{
				// One-by-one mode waits on FindInstantiatePoint, which yields a frame per attempt
				// and spreads placement over frames. Otherwise each point is found within the same
				// frame.
				yield return StartCoroutine(FindInstantiatePoint(instantiatePosition, minRange, maxRange));
			}
			else
			{
				FindInstantiatePoint2(instantiatePosition, minRange, maxRange);
			}

			if(!weaponsAndItemsDepot)
			{
				weaponsAndItemsDepot = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>();
			}
			
			if(!IsOutRange(instantiatePoint))
			{
				GameObject item = GamePool.expLightPointPool.Spawn();
				
				if(!gameCamera)
				{
					gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
				}
				// These points measure their distance from the camera.
				item.GetComponent<ExpLightPoint>().Initialized(gameCamera.transform, isCheckIn);
				instantiatePoint.y = 200f;
				item.transform.position = instantiatePoint;
			}
			--count;
		}
	}
	
	//寻找一个生成点
	private IEnumerator FindInstantiatePoint(Vector3 originPosition,int minRange, int maxRange)
	{
		Vector3 randomPosition = Vector3.zero;
		bool finish = false;
		int failCount = 0;
		
		while(!finish)
		{
			randomPosition = MyRandom.BetweenTwoSpheresRandomPoint2D(minRange, maxRange) + originPosition;
			if(!IsOutRange(randomPosition))
			{
				finish = true;
			}
			else
			{
				++failCount;
				// At most ten attempts are made, and after the tenth failure the point falls back
				// to Vector3.zero.
				if(failCount >= 10)
				{
					break;
				}
			}
			
			yield return null;
		}

		if(finish)
		{
			instantiatePoint = randomPosition;
		}
		else
		{
			instantiatePoint = Vector3.zero;
		}
	}
	
	//寻找一个生成点
	private void FindInstantiatePoint2(Vector3 originPosition,int minRange, int maxRange)
	{
		Vector3 randomPosition = Vector3.zero;
		bool finish = false;
		int failCount = 0;
		
		while(!finish)
		{
			randomPosition = MyRandom.BetweenTwoSpheresRandomPoint2D(minRange, maxRange) + originPosition;
			if(!IsOutRange(randomPosition))
			{
				finish = true;
			}
			else
			{
				++failCount;
				if(failCount >= 10)
				{
					break;
				}
			}
		}

		if(finish)
		{
			instantiatePoint = randomPosition;
		}
		else
		{
			instantiatePoint = Vector3.zero;
		}
	}
	
	//是否超出范围
	private bool IsOutRange(Vector3 position)
	{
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
