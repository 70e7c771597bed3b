/*
 * Connects a car to its floating UI panel. Instantiate gets a panel from the tagged
 * PlaneUIsManager, initializes it for this car, and starts a distance check once per second. The
 * setter methods forward to the panel only while one is held. RecycleHpUI returns the panel and
 * stops the check.
 */
using UnityEngine;

public class CarUIs : MonoBehaviour 
{
	private PlaneUIs carUIs;
	private Transform myTransform;
	private Transform gameCamera;
	
	public void Instantiate(string name, int maxHp, int nowHp, int maxAmmoCount, int lv, int exp, bool isAI)
	{
		myTransform = transform;
		carUIs = GameObject.FindWithTag("PlaneUIsManager").GetComponent<PlaneUIsManager>().InstantiatePlayerUIs();
		carUIs.Intialized(transform, name, maxHp, nowHp, maxAmmoCount, lv, exp, isAI);
		
		if(!gameCamera)
		{
			gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>().transform;
		}
		// Cancelling first keeps repeated Instantiate calls from stacking several checks.
		CancelInvoke("CheckDistance");
		InvokeRepeating("CheckDistance", 1, 1);
	}

	public void SetHp(int maxHp, int nowHp)
	{
		if(carUIs)
		{
			carUIs.SetHp(maxHp, nowHp);
		}
	}
	
	public void SetAmmoCount(int nowAmmoCount)
	{
		if(carUIs)
		{
			carUIs.SetAmmoCount(nowAmmoCount);
		}
	}
	
	public void SetLevelAndExp(int lv, float expRate, bool isLevelUp)
	{
		if(carUIs)
		{
			carUIs.SetLevelAndExp(lv, expRate, isLevelUp);
		}
	}
	
	public void Reloading()
	{
		if(carUIs)
		{
			carUIs.Reloading();
		}
	}
	
	public void Reloaded()
	{
		if(carUIs)
		{
			carUIs.Reloaded();
		}
	}
	
	public void PutOnCrown()
	{
		if(carUIs)
		{
			carUIs.PutOnCrown();
		}
	}
	
	public void TakeOffCrown()
	{
		if(carUIs)
		{
			carUIs.TakeOffCrown();
		}
	}
	
	public void RecycleHpUI()
	{
		if(carUIs)
		{
			carUIs.Recycle();
			// Clearing the reference turns the setters into no-ops until the next Instantiate.
			carUIs = null;
		}
		
		// The check reads carUIs.gameObject, so it has to stop once the panel is gone.
		CancelInvoke("CheckDistance");
	}

	private void CheckDistance()
	{
		// 160000 is 400 squared, so the panel is shown only within 400 units of the game camera.
		if((gameCamera.position - myTransform.position).sqrMagnitude < 160000)
		{
			GameObjectActive(carUIs.gameObject, true);
		}
		else
		{
			GameObjectActive(carUIs.gameObject, false);
		}
	}
	
	private void GameObjectActive(GameObject go, bool active)
	{
		// Calls SetActive only when the state actually changes.
		if(go.activeSelf != active)
		{
			go.SetActive(active);
		}
	}
}
