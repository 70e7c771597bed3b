/*
 * Shows a combo counter that stays visible for dieOutTime after each SetCombo, shakes briefly and
 * drains a slider from full to empty over that time. Initialized must run first because it derives
 * the slider rate from dieOutTime. Each new combo restarts both the close timer and the shake.
 */
using UnityEngine;

public class ComboUI : MonoBehaviour {
	public bool ignoreTime;
	[SerializeField]
	private UILabel comboCount_UILabel;
	[SerializeField]
	private UISlider_Mask uiSlider_Mask;
	[SerializeField]
	private float dieOutTime;
	private float nowTimeLeft = 0f;
	private float timeRate;
	private bool isTimeBackwarding;
	
	[SerializeField]
	private Transform skakePoint;
	[SerializeField]
	private float shakePower;
	private bool isShaking;
	private bool resetPosition;
	
	public void Initialized()
	{
		// A dieOutTime of 2 gives a rate of 0.5, so the slider shows 0.5 times the time left,
		// going from 1 to 0. A dieOutTime of zero gives an infinite rate.
		timeRate = 1f / dieOutTime;
		gameObject.SetActive(false);
	}
	
	public void SetCombo(int count)
	{
		gameObject.SetActive(true);
		comboCount_UILabel.text = count.ToString();
		Shake();
		
		StartTimeBackwards();
		CancelInvoke("Close");
		Invoke("Close",dieOutTime);
	}
	
	private void Close()
	{
		gameObject.SetActive(false);
		StopTimeBackwards();
	}
	
	private void StartTimeBackwards()
	{
		isTimeBackwarding = true;
		nowTimeLeft = dieOutTime;
	}
	
	private void StopTimeBackwards()
	{
		isTimeBackwarding = false;
		nowTimeLeft = dieOutTime;
	}
	
	//抖动
	public void Shake()
	{
		// The shake moves toward random offsets for 0.5 seconds, then eases back to zero for 1
		// second before stopping.
		isShaking = true;
		resetPosition = false;
		
		shakePower = shakePower < 0 ? 0 : shakePower;
		CancelInvoke("ResetPosition");
		Invoke("ResetPosition",0.5f);
	}
	
	private void ResetPosition()
	{
		resetPosition = true;
		CancelInvoke("StopShake");
		Invoke("StopShake",1f);
	}

	private void StopShake()
	{
		isShaking = false;
	}

	private void Update()
	{
		if(isShaking)
		{
			if(!resetPosition)
				skakePoint.localPosition = Vector3.Lerp(skakePoint.localPosition,UnityEngine.Random.onUnitSphere * 4f * shakePower, Time.deltaTime * 10f);
			else
				skakePoint.localPosition = Vector3.Lerp(skakePoint.localPosition,Vector3.zero, Time.deltaTime * 10f);
		}
		
		if(isTimeBackwarding)
		{
			nowTimeLeft -= Time.deltaTime;
			// Clamping keeps the slider from going negative if Close runs late.
			nowTimeLeft = nowTimeLeft < 0 ? 0 : nowTimeLeft;
			uiSlider_Mask.SetValue(timeRate * nowTimeLeft);
		}
	}
}
