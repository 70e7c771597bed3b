/*
 * Keeps up to 100 scenery objects scattered around the player, all tracked in one shared
 * transforms list. Create tries one placement every two frames in a ring 328 to 350 units from the
 * player. CheckDistance runs every 0.5 s and destroys anything farther than 380 units. PresetPlant
 * first clears objects far from the camera, then fills a square around a given position before
 * play. Both placers reject points within 20 units of an existing object, raycast down from a
 * height of 100 against the layer mask, and choose a prefab by the ground's tag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlantAndStoneCreater : MonoBehaviour {
	
	[SerializeField]
	private GameObject[] tree_Prefabs;
	[SerializeField]
	private GameObject[] cactus_Prefabs;
	[SerializeField]
	private GameObject[] stone_Prefabs;
	[SerializeField]
	private GameObject[] lawnBuilding_Prefabs;
	[SerializeField]
	private GameObject[] desertBuilding_Prefabs;
	[SerializeField]
	private GameObject[] sandbeach_Prefab;

	[SerializeField]
	private GameCamera gameCamera;

	private RaycastHit hit;
	[SerializeField]
	private LayerMask layer;

	private List<Transform> transforms = new List<Transform>();
	
	private void Start (){
		StartCoroutine("Create");
		InvokeRepeating("CheckDistance", 0.5f, 0.5f);
	}
	
	public void PresetPlant(Vector3 position, GameResetSystem.DelegateFindInstantiatePoint DelegateFindInstantiatePoint){
		CheckDistance_GameCamera();
		StartCoroutine(PresetPlant2(position, DelegateFindInstantiatePoint));
	}
	
	private IEnumerator PresetPlant2(Vector3 position, GameResetSystem.DelegateFindInstantiatePoint DelegateFindInstantiatePoint){
		// Limits wasted frames: after 100 attempts that do not count as successes, the preset fill
		// stops even if fewer than 100 objects exist.
		int maxFailureLoopCount = 100;
		int nowFailureLoopCount = 0;

		// The delegate runs once, before any object is placed.
		DelegateFindInstantiatePoint();

		while(transforms.Count < 100){
			bool canInstantiate = true;
			bool succeeded = false;

			Vector3 point = position;
			// The integer Range excludes its upper bound, so offsets fall in -325..325 on each
			// axis.
			point.x += Random.Range(-325, 326);
			point.z += Random.Range(-325, 326);
			for(int i = 0;i < transforms.Count;i++){
				// sqrDistance = 20*20
				if((transforms[i].position - point).sqrMagnitude < 400){
					canInstantiate = false;
					break;
				}
			}
			if(canInstantiate){
				// 确定植物的Y
				point.y = 100;
				// The ray starts at y=100 and reaches 110 units down, to y=-10. A miss or an
				// untagged hit places nothing.
				if(Physics.Raycast(point, Vector3.down, out hit, 110, layer)){
					int randomNum = 0;
					GameObject go;
					switch(hit.collider.tag){
					case "Lawn":
						// randomNum is 1..100. 1-10 gives a stone (10%), 11-50 a building (40%)
						// and 51-100 a tree (50%). For example, 37 gives a lawn building, which
						// keeps its prefab scale.
						randomNum = Random.Range(1, 101);
						if(randomNum <= 10){
							go = (GameObject)Instantiate(stone_Prefabs[Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
							RandomScale(1, 1.4f, go);
						}else if(randomNum > 10 && randomNum <= 50){
							go = (GameObject)Instantiate(lawnBuilding_Prefabs[Random.Range(0, lawnBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
						}else{
							go = (GameObject)Instantiate(tree_Prefabs[Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
							RandomScale(1, 1.5f, go);
						}

						RandomAngle(go);
						
						transforms.Add(go.transform);
						succeeded = true;
						break;
					case "Desert":
						randomNum = Random.Range(1, 101);
						if(randomNum <= 10){
							go = (GameObject)Instantiate(stone_Prefabs[Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
							RandomScale(1, 1.4f, go);
						}else if(randomNum > 10 && randomNum <= 50){
							go = (GameObject)Instantiate(desertBuilding_Prefabs[Random.Range(0, desertBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
						}else{
							go = (GameObject)Instantiate(cactus_Prefabs[Random.Range(0, cactus_Prefabs.Length)], hit.point, Quaternion.identity);
							RandomScale(1, 1.5f, go);
						}

						RandomAngle(go);
						
						transforms.Add(go.transform);
						succeeded = true;
						break;
					// Mountain spawns do not set succeeded, so they count toward the failure limit
					// though they add an object.
					case "Mountain":
						{
							go = (GameObject)Instantiate(tree_Prefabs[Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
							RandomAngle(go);
							RandomScale(1, 1.5f, go);
							transforms.Add(go.transform);
						}
						break;
					case "Sandbeach":
						{
							go = (GameObject)Instantiate(sandbeach_Prefab[Random.Range(0, sandbeach_Prefab.Length)], hit.point, Quaternion.identity);
							
							RandomScale(1, 1.4f, go);

							RandomAngle(go);
							
							transforms.Add(go.transform);
							succeeded = true;
						}
						break;
					}
				}
			}

			// Rejected spacing, a ray miss and an unknown tag all count as failures.
			if(!succeeded){
				nowFailureLoopCount ++;
				if(nowFailureLoopCount == maxFailureLoopCount){
					break;
				}
			}

			// Yielding each attempt spreads the fill across frames instead of blocking one frame.
			yield return null;
		}
	}

	private void RandomAngle(GameObject go){
		// Random.Range(1, 5) yields 1..4, so each object faces one of four right-angle yaws.
		int random = Random.Range(1, 5);
		switch (random) {
		case 1:
			go.transform.eulerAngles = new Vector3(0, 0, 0);
			break;
		case 2:
			go.transform.eulerAngles = new Vector3(0, 90, 0);
			break;
		case 3:
			go.transform.eulerAngles = new Vector3(0, 180, 0);
			break;
		case 4:
			go.transform.eulerAngles = new Vector3(0, 270, 0);
			break;
		}
	}

	private void RandomScale(float min, float max, GameObject go){
		// The float Range includes both ends, and one value is used on all axes so proportions are
		// kept.
		float scale = Random.Range(min, max);
		go.transform.localScale = new Vector3(scale, scale, scale);
	}
	
	private IEnumerator Create(){
		while(true){
			// The 100 cap is shared with PresetPlant2, since both fill the same list.
			if(gameCamera.player != null && transforms.Count < 100){
				
				// The offset from the player lies between 328 and 350 units, just inside the
				// 380-unit removal radius.
				Vector3 point = MyRandom.BetweenTwoSpheresRandomPoint2D(328, 350) + gameCamera.player.position;
				bool canInstantiate = true;
				for(int i = 0;i < transforms.Count;i++){
					// sqrDistance = 20*20
					if((transforms[i].position - point).sqrMagnitude < 400){
						canInstantiate = false;
					}
				}
				if(canInstantiate){
					// 确定植物的Y
					point.y = 100;
					if(Physics.Raycast(point, Vector3.down, out hit, 110, layer)){
						int randomNum = 0;
						switch(hit.collider.tag){
						case "Lawn":
							GameObject go;
							randomNum = Random.Range(1, 101);
							if(randomNum <= 10){
								go = (GameObject)Instantiate(stone_Prefabs[Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
								RandomScale(1, 1.4f, go);
							}else if(randomNum > 10 && randomNum <= 50){
								go = (GameObject)Instantiate(lawnBuilding_Prefabs[Random.Range(0, lawnBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
							}else{
								go = (GameObject)Instantiate(tree_Prefabs[Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
								RandomScale(1, 1.5f, go);
							}
							
							RandomAngle(go);
							
							transforms.Add(go.transform);
							break;
						case "Desert":
							randomNum = Random.Range(1, 101);
							if(randomNum <= 10){
								go = (GameObject)Instantiate(stone_Prefabs[Random.Range(0, stone_Prefabs.Length)], hit.point, Quaternion.identity);
								RandomScale(1, 1.4f, go);
							}else if(randomNum > 10 && randomNum <= 50){
								go = (GameObject)Instantiate(desertBuilding_Prefabs[Random.Range(0, desertBuilding_Prefabs.Length)], hit.point, Quaternion.identity);
							}else{
								go = (GameObject)Instantiate(cactus_Prefabs[Random.Range(0, cactus_Prefabs.Length)], hit.point, Quaternion.identity);
								RandomScale(1, 1.5f, go);
							}
							
							RandomAngle(go);
							
							transforms.Add(go.transform);
							break;
						case "Mountain":
							{
								go = (GameObject)Instantiate(tree_Prefabs[Random.Range(0, tree_Prefabs.Length)], hit.point, Quaternion.identity);
								RandomAngle(go);
								RandomScale(1, 1.5f, go);
								transforms.Add(go.transform);
							}
							break;
						case "Sandbeach":
							{
								go = (GameObject)Instantiate(sandbeach_Prefab[Random.Range(0, sandbeach_Prefab.Length)], hit.point, Quaternion.identity);
								
								RandomScale(1, 1.4f, go);
								
								RandomAngle(go);
								
								transforms.Add(go.transform);
							}
							break;
						}
					}
				}
			}
			// Two yields mean one placement attempt every two frames.
			yield return null;
			yield return null;
		}
	}

	private void CheckDistance(){
		if(gameCamera.player != null){
			// Walking backward keeps RemoveAt from shifting entries that have not been checked
			// yet.
			for(int i = transforms.Count-1;i >= 0;i--){
				// squareD = 380*380
				if((transforms[i].position - gameCamera.player.position).sqrMagnitude > 144400){
					Destroy(transforms[i].gameObject);
					transforms.RemoveAt(i);
				}
			}
		}
	}

	/// <summary>
	/// This measures from the camera rather than the player, so it does not depend on
	/// gameCamera.player being set.
	/// </summary>
	private void CheckDistance_GameCamera(){
		for(int i = transforms.Count-1;i >= 0;i--){
			if((transforms[i].position - gameCamera.transform.position).sqrMagnitude > 144400){
				Destroy(transforms[i].gameObject);
				transforms.RemoveAt(i);
			}
		}
	}
}
