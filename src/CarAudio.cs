/*
 * Plays the car's sounds through AudioManager. One-shot effects are either parented to the car or
 * left at its current position. Engine, brake and breathing loops are kept in fields, so each
 * starts once and can be stopped. The engine loop starts in Start. The brake and breathe loops are
 * made on the first Play call and destroyed by their stop methods, and the next Play call after a
 * stop makes a fresh one. Experience pickup sounds are rate-limited by a stored timestamp.
 */
using UnityEngine;
using GameSystem;

public class CarAudio : MonoBehaviour 
{
	[SerializeField]private AudioClip carEngineStart;
	[SerializeField]private AudioClip carEngine;
	[SerializeField]private AudioClip carBrake;
	[SerializeField]private AudioClip carCrash;	
	[SerializeField]private AudioClip carExplosion;
	[SerializeField]private AudioClip getItem;
	[SerializeField]private AudioClip getWeapon;
	[SerializeField]private AudioClip breathe;
	[SerializeField]private AudioClip beenPoison;
	[SerializeField]private AudioClip fellIntoWater;
	[SerializeField]private AudioClip bubbling;
	[SerializeField]private AudioClip getExp;
	private AudioSource engine_AudioSource;
	private AudioSource brake_AudioSource;
	private AudioSource breathe_AudioSource;
	/// <summary>
	/// Time of the last played experience sound; PlayGetExp compares against it to throttle rapid
	/// pickups.
	/// </summary>
	private float lastPlayGetExpTime;
	
	private void Start()
	{
		// Seeding with the start time also mutes any experience sound requested in the first 0.1
		// seconds.
		lastPlayGetExpTime = Time.time;
		engine_AudioSource = AudioManager.PlayAudioClip_LoopAsChild(carEngine, transform, 1.0f, 1.0f, 1.0f);
	}

	public void PlayBrake()
	{
		if(!brake_AudioSource)
		{
			// Added straight to the car object, unlike the other loops; PlayerBrakeStop destroys it,
			// so the next brake adds a new one.
			brake_AudioSource = gameObject.AddComponent<AudioSource>();
			brake_AudioSource.clip = carBrake;
			brake_AudioSource.loop = true;
			brake_AudioSource.minDistance = 1.0f;
			brake_AudioSource.volume = 0.2f;
			brake_AudioSource.Play();
		}
	}
	
	/// <summary>
	/// Stops the brake loop; the engine loop keeps playing.
	/// </summary>
	public void PlayerBrakeStop()
	{
		if(brake_AudioSource)
		{
			Destroy(brake_AudioSource);
		}
	}
	
	public void PlayerEngineStart()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(carEngineStart, transform, 1.0f, 1.0f, 1.0f);
	}
	
	public void PlayCrash()
	{
		// Played at a world position rather than as a child, so the sound stays where the crash
		// happened while the car moves on.
		AudioManager.PlayAudioClip_OneShot(carCrash, transform.position, 1.0f, 0.2f, 1.0f);
	}
	
	public void PlayExplosion()
	{
		AudioManager.PlayAudioClip_OneShot(carExplosion, transform.position, 500.0f, 1.0f, 1.0f);
	}
	
	public void PlayGetItem()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(getItem, transform, 1.0f, 0.5f, 1.0f);
	}
	
	public void PlayGetWeapon()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(getWeapon, transform, 1.0f, 0.5f, 1.0f);
	}
	
	public void PlayBreathe()
	{
		// A destroyed source tests false, so after StopBreathe this makes a new loop.
		if(!breathe_AudioSource)
		{
			breathe_AudioSource = AudioManager.PlayAudioClip_LoopAsChild
				(breathe, transform, 10.0f, 1.0f, 1.0f);
		}
	}
	
	public void StopBreathe()
	{
		if(breathe_AudioSource)
		{
			// Destroys the whole child object that holds the loop, not just the AudioSource
			// component.
			Destroy(breathe_AudioSource.gameObject);
		}
	}
	
	public void PlayBeenPoison()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(beenPoison, transform, 1.0f, 0.5f, 1.0f);
	}
	
	public void PlayFellIntoWater()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(fellIntoWater, transform, 1.0f, 1.0f, 1.0f);
	}
	
	public void PlayBubbling()
	{
		AudioManager.PlayAudioClip_OneShotAsChild(bubbling, transform, 1.0f, 1.0f, 1.0f);
	}
	
	public void PlayGetExp()
	{
		// Plays at most once per 0.1 seconds: calls at 1.00 and 1.05 give one sound, and a call at
		// 1.11 plays again.
		if(Time.time - lastPlayGetExpTime > 0.1f)
		{
			lastPlayGetExpTime = Time.time;
			AudioManager.PlayAudioClip_OneShotAsChild(getExp, transform, 1.0f, 0.2f, 1.0f);
		}
	}
}
