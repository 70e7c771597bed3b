/*
 * Holds a car's display stats and a delayed activation hook: SetActive(true) schedules Active
 * after half a second, and SetActive(false) cancels that and calls Stop.
 */
using UnityEngine;

public class CarInfo : MonoBehaviour
{
	public string carName;
	public int hp = 0;
	public int hitRate = 0;
	public int maxLevel = 0;
	public string stunt;
	public int money = 0;
	public float cash = 0;
	
	public Animation myAnimation;
	public TurboEffect_Menu turboEffect_Menu;
	
	public void SetActive(bool isActive)
	{
		if(isActive)
		{
			Invoke("Active", 0.5f);
			return;
		}
		
		CancelInvoke("Active");
		Stop();
	}
	
	public void Active()
	{
	}
	
	public void Stop()
	{
	}
}
