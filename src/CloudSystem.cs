/*
 * Spawns and culls clouds around the camera. Every half second one cloud may appear in a ring 350
 * to 400 units out, and every second clouds beyond 750 units are destroyed. PersetCloud places one
 * to three clouds near the camera at once. The clouds list serves both the overlap checks and the
 * culling.
 */
using UnityEngine;
using System.Collections.Generic;

public class CloudSystem : MonoBehaviour {
	[SerializeField]
	private GameObject[] cloudPrefabs;
	[SerializeField]
	private Transform gameCamera;
	[SerializeField]
	private int height = 260;
	[SerializeField]
	private int maxCount;
	private List<Transform> clouds = new List<Transform>();
	
	private void Awake()
	{
		InvokeRepeating("InstantiateCloud",0.5f,0.5f);
		InvokeRepeating("CheckDistance",1f,1f);
	}
	
	//Perset
	public void PersetCloud()
	{
		// Integer Random.Range excludes the maximum, so count is 1 to 3.
		int count = UnityEngine.Random.Range(1, 4);
		for(int i = 0; i < count; i++)
		{
			PersetInstantiateCloud();		
		}
	}
	
	public void PersetInstantiateCloud()
	{
		//实例化一个云
		Vector3 position = new Vector3(UnityEngine.Random.Range(-120, 121),0,UnityEngine.Random.Range(-120, 121)) + gameCamera.position;
		position.y = height + UnityEngine.Random.Range(0,11);
		
		//防止在有云的地方生成云
		for(int i = 0; i < clouds.Count; i++)
		{
			// 40000 is 200 squared, so a candidate within 200 units of any existing cloud is
			// dropped, not retried.
			if((clouds[i].position - position).sqrMagnitude < 40000f)
			{
				return;
			}
		}
		
		// The shift is applied after the overlap check, so the check used the unshifted point.
		position.x -= 30f;
		position.z -= 30f;
		
		//加入列表
		GameObject cloud = Instantiate(cloudPrefabs[UnityEngine.Random.Range(0, cloudPrefabs.Length)],
			position, Quaternion.Euler(new Vector3(0,UnityEngine.Random.Range(0, 360),0))) as GameObject;
		cloud.GetComponent<Cloud>().Active(2f);
		clouds.Add(cloud.transform);
	}
	
	//实例化云
	public void InstantiateCloud()
	{
		// maxCount caps the list, and each call adds at most one cloud.
		if(clouds.Count < maxCount)
		{
			//实例化一个云
			Vector3 position = MyRandom.BetweenTwoSpheresRandomPoint2D(350f, 400f) + gameCamera.position;
			position.y = height + UnityEngine.Random.Range(0,11);
			
			//防止在有云的地方生成云
			for(int i = 0; i < clouds.Count; i++)
			{
				if((clouds[i].position - position).sqrMagnitude < 40000f)
				{
					return;
				}
			}
			
			//加入列表
			GameObject cloud = Instantiate(cloudPrefabs[UnityEngine.Random.Range(0, cloudPrefabs.Length)],
				position, Quaternion.Euler(new Vector3(0,0,0))) as GameObject;
			// Integer Range gives a speed of 2, 3 or 4.
			cloud.GetComponent<Cloud>().Active(UnityEngine.Random.Range(2, 5));
			clouds.Add(cloud.transform);
		}
	}
	
	//检查距离
	private void CheckDistance()
	{
		// Iterating backwards keeps RemoveAt from skipping the next entry. 562500 is 750 squared.
		for(int i = clouds.Count - 1; i >= 0; i--)
		{
			if((clouds[i].position - gameCamera.position).sqrMagnitude > 562500f)
			{
				Destroy(clouds[i].gameObject);
				clouds.RemoveAt(i);
			}
		}
	}
}
