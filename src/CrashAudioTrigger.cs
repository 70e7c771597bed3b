/*
 * Plays a crash sound when a collider tagged Untagged, CarBody, Lawn or Desert enters, then
 * ignores further hits for 0.25 seconds so overlapping contacts do not stack the sound.
 */
using UnityEngine;

public class CrashAudioTrigger : MonoBehaviour
{
	[SerializeField]
	private AudioClip crash;
	
	[SerializeField]
	private float volume = 0.5f;
	[SerializeField]
	private float minDistance = 25f;
	private bool isLock;
	
	private void OnTriggerEnter(Collider other)
	{
		Crash(other);
	}
	
	private void Crash(Collider other)
	{
		if(!isLock)
		{
			switch(other.tag)
			{
				case "Untagged":
				case "CarBody":
				case "Lawn":
				case "Desert":
					AudioManager.PlayAudioClip_OneShot(crash, transform.position, minDistance, volume, 1f);
					isLock = true;
					Invoke("Unlock",0.25f);
					break;
			}
		}
	}
	
	private void Unlock()
	{
		isLock = false;
	}
}
