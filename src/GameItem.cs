/*
 * Handles pickups that a car can touch. Hearts and experience signs announce themselves to the AI
 * as collect tasks, register with the reset system and remove themselves after 60 seconds. On
 * contact with a live car body, the item applies its effect by type and is destroyed; experience
 * points inside a car's absorber range instead start flying toward it.
 */
using UnityEngine;

//遊戲道具
public class GameItem : MonoBehaviour
{
	//道具類型
	[SerializeField]
	private GameItemType gameItemType;

	//武器類型
	[SerializeField]
	private WeaponType weaponType;
	//躲避旗標種類
	[SerializeField]
	private FlagType flagType;

	[SerializeField]
	private GameObject beHitEffect;
	[SerializeField]
	private AudioClip beHitSound;

	private MoveToTarget moveToTarget;

	private bool isMoving = false;

	private bool beDestroy = false;

	private void Start()
	{
		if(gameItemType == GameItemType.Heart){
			
			//通知AI玩家可以吃到這樣道具
			GameObject.FindWithTag("AITaskSystem").GetComponent<AITaskSystem>().CreateTask(TaskType.Collect, transform);
			// Hearts also get a flag marker, whose UI is recycled whenever the heart is removed.
			gameObject.AddComponent<Flag>().Initialize(flagType, true , true);
			Invoke("AutoDestroyObj", 60f);
			GameResetSystem.AddNewGameItem(this);

		}
		
		if(gameItemType == GameItemType.ExpLightPointSign){
			
			//通知AI玩家可以吃到這樣道具
			GameObject.FindWithTag("AITaskSystem").GetComponent<AITaskSystem>().CreateTask(TaskType.Collect, transform);
			Invoke("AutoDestroyObj", 60f);
			GameResetSystem.AddNewGameItem(this);
		}
	}

	/// <summary>
	/// Clears the state flags so the item can be picked up and attracted again.
	/// </summary>
	public void Initialized()
	{
		beDestroy = false;
		isMoving = false;
	}


	private void OnTriggerEnter(Collider other)
	{
		if(!beDestroy){
			switch(other.tag){
				//如果碰到主角(CarBody才有Rigidbody)
				case "CarBody":		
					Car car = other.attachedRigidbody.GetComponent<Car>();
					if(!car.beDestroy){
						if(gameItemType == GameItemType.Heart){
							other.attachedRigidbody.GetComponent<Car>().GetHeart();
						}
						else if(gameItemType == GameItemType.Weapon){
							other.attachedRigidbody.GetComponent<Car>().GetWeapon(weaponType);
						}
						else if(gameItemType == GameItemType.ExpLightPoint){
							other.attachedRigidbody.GetComponent<Car>().GetExp();
						}

						DestroyObj();
					}
					break;

				case "Absorbers":		//如果碰到主角的吸收範圍
					Car absorbingCar = other.attachedRigidbody.GetComponent<Car>();
					//吃到的是經驗道具 並且 該輛車還沒有死
					if(!absorbingCar.beDestroy){
						//假如是ExpLightPoint那就會奔向主角
						if(!isMoving && gameItemType == GameItemType.ExpLightPoint){
							isMoving = true;
							moveToTarget = gameObject.AddComponent<MoveToTarget>();
							moveToTarget.Active(other.transform);
						}
					}
					break;
			}
		}
	}

	//受到攻擊的特效
	private void BeHitEffect()
	{
		//播放特效
		AudioSource.PlayClipAtPoint(beHitSound, transform.position);
		Instantiate(beHitEffect, transform.position, beHitEffect.transform.rotation);
	}

	//銷毀此物件(如果ExpLightPoint被吃掉就會變質到ExpLightPointSign)
	public void DestroyObj()
	{
		beDestroy = true;
		// Any homing component is reset and removed first, so it stops steering the object.
		if(moveToTarget != null){
			moveToTarget.Reset();
			Destroy(moveToTarget);
		}
		
		if(gameItemType == GameItemType.Heart){
			GetComponent<Flag>().RecycleFlagUI();
			Destroy(gameObject);
		}
		else if(gameItemType == GameItemType.ExpLightPointSign){
			Destroy(gameObject);
		}
		else{
			// Other item types hand removal to their ExpLightPoint component.
			GetComponent<ExpLightPoint>().DestroyObj();
		}
	}

	//自動刪除此物件
	private void AutoDestroyObj()
	{
		// Unity's object check skips items that were already destroyed before the timer fires.
		if(gameObject){
			if(gameItemType == GameItemType.Heart){
				GetComponent<Flag>().RecycleFlagUI();
			}
			Destroy(gameObject);
		}
	}
}
