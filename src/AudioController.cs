using System.Collections;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private AudioSource myAudioSource;

	private bool isVolumeUping;

	private bool isVolumeDowning;

	private void Awake()
	{
		myAudioSource = GetComponent<AudioSource>();
	}

	/// <summary>
	/// A second call while fading up is ignored, so the target volume of the running fade is kept.
	/// </summary>
	public void VolumeUpToMax(float maxVolume)
	{
		if (!isVolumeUping)
		{
			StartCoroutine(VolumeUpToMax2(maxVolume));
		}
	}

	public void VolumeDownToMin(float minVolume, bool finishedToDestroy)
	{
		if (!isVolumeDowning)
		{
			StartCoroutine(VolumeDownToMin2(minVolume, finishedToDestroy));
		}
	}

	private IEnumerator VolumeUpToMax2(float maxVolume)
	{
		// Stopping by name only affects coroutines started by name, and these were started with an
		// IEnumerator.
		if (isVolumeDowning)
		{
			StopCoroutine("VolumeDownToMin2");
			isVolumeDowning = false;
		}

		var volume = myAudioSource.volume;

		isVolumeUping = true;

		while (volume < maxVolume)
		{
			// Volume rises by one unit per second, so 0 to 1 takes about one second.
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
			StopCoroutine("VolumeUpToMax2");
			isVolumeUping = false;
		}

		var volume = myAudioSource.volume;

		isVolumeDowning = true;

		// Loops until volume reaches zero; with a minVolume above zero the clamp keeps volume
		// there and the loop never ends.
		while (volume > 0)
		{
			volume -= Time.deltaTime;

			volume = volume < minVolume ? minVolume : volume;

			myAudioSource.volume = volume;

			yield return null;
		}

		isVolumeDowning = false;

		if (finishedToDestroy)
		{
			Destroy(gameObject);
		}
	}
}
