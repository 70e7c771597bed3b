/*
 * Shows a water spray effect and a looping sound while this trigger overlaps colliders. A counter
 * lets several overlapping colliders share one effect. The first enter creates the spray and
 * sound. The last exit detaches the spray, removes it a second later, and destroys the sound
 * object.
 */
using UnityEngine;
using GameSystem;

public class CarSprayOfWaterTrigger : MonoBehaviour
{
	[SerializeField]private GameObject sprayOfWater_Prefab;
	[SerializeField]private AudioClip audioClip2;
	private int enterCount;
	private Transform sprayOfWater;
	private Transform myTransform;
	private bool isPlaying = false;
	private AudioController audioController;
	
	private void Awake()
	{
		myTransform = transform;
	}
	
	private void OnTriggerEnter()
	{
		// Play runs before the increment, so its zero check fires only on the first entry.
		Play();
		
		enterCount++;
	}
	
	private void OnTriggerExit()
	{
		enterCount--;
		
		// Stop runs after the decrement, so only the last exit tears the effect down.
		Stop();
	}
	
	private void Play()
	{
		if(enterCount == 0)
		{
			GameObject newSprayOfWater = Instantiate(sprayOfWater_Prefab, myTransform.position, myTransform.rotation) as GameObject;
			sprayOfWater = newSprayOfWater.transform;
			sprayOfWater.parent = myTransform;
			
			audioController = AudioManager.PlayAudioClip_LoopAsChild
				(audioClip2, transform, 10, 1, 1).gameObject.AddComponent<AudioController>();
		}
	}
	
	private void Stop()
	{
		if(enterCount == 0)
		{
			sprayOfWater.parent = null;
			Destroy(sprayOfWater.gameObject, 1);
			
			Destroy(audioController.gameObject);
		}
	}
}
