/*
 * Fades an AudioSource's volume up or down with coroutines and can destroy the object when a
 * fade-down ends. Starting a fade in one direction stops a running fade in the other. The two
 * flags keep a second fade in the same direction from starting while one is running.
 */
using System.Collections;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private AudioSource myAudioSource;

	private bool isVolumeUping;

	private bool isVolumeDowning;

	private Coroutine volumeUping;

	private Coroutine volumeDowning;

	private void Awake()
	{
		myAudioSource = GetComponent<AudioSource>();
	}

	public void VolumeUpToMax(float maxVolume)
	{
		if (!isVolumeUping)
		{
			volumeUping = StartCoroutine(VolumeUpToMax2(maxVolume));
		}
	}

	public void VolumeDownToMin(float minVolume, bool finishedToDestroy)
	{
		if (!isVolumeDowning)
		{
			volumeDowning = StartCoroutine(VolumeDownToMin2(minVolume, finishedToDestroy));
		}
	}

	private IEnumerator VolumeUpToMax2(float maxVolume)
	{
		// Started with an IEnumerator, so each fade is stopped by the Coroutine it returned.
		if (isVolumeDowning)
		{
			StopCoroutine(volumeDowning);
			isVolumeDowning = false;
		}

		var volume = myAudioSource.volume;

		isVolumeUping = true;

		while (volume < maxVolume)
		{
			// The volume changes by deltaTime each frame, so a fade from 0 to 1 takes about one
			// second, and the clamp below stops it from overshooting.
			volume += Time.deltaTime;

			volume = volume > maxVolume ? maxVolume : volume;

			myAudioSource.volume = volume;

			yield return null;
		}

		isVolumeUping = false;
	}

	private IEnumerator VolumeDownToMin2(float minVolume, bool finishedToDestroy)
	{
		if (isVolumeUping)
		{
			StopCoroutine(volumeUping);
			isVolumeUping = false;
		}

		var volume = myAudioSource.volume;

		isVolumeDowning = true;

		// Loops until volume reaches minVolume, where the clamp holds it.
		while (volume > minVolume)
		{
			volume -= Time.deltaTime;

			volume = volume < minVolume ? minVolume : volume;

			myAudioSource.volume = volume;

			yield return null;
		}

		isVolumeDowning = false;

		// This destroys the whole GameObject, not just its AudioSource.
		if (finishedToDestroy)
		{
			Destroy(gameObject);
		}
	}
}
