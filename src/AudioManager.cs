/*
 * Static helpers that create a temporary GameObject, add an AudioSource set up with the given
 * clip, distance, volume and pitch, and play it. The one-shot variants destroy the object once the
 * clip has finished. The looping variant returns a source that lives until the caller or its
 * parent removes it.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	//---------------

	// 播放一次 方法1
	public static AudioSource PlayAudioClip_OneShot(AudioClip clip, Vector3 position, float minDistance, float volume, float pitch = 1)
	{
		GameObject go = new GameObject("One shot audio");

		go.transform.position = position;

		AudioSource audioSource = go.AddComponent<AudioSource>();

		audioSource.clip = clip;
		audioSource.minDistance = minDistance;
		audioSource.volume = volume;
		audioSource.pitch = pitch;

		audioSource.Play();

		// A pitch below one plays the clip slower, so it lasts longer than clip.length.
		Destroy(go, clip.length / pitch);

		return audioSource;
	}

	// 播放一次 方法2
	public static AudioSource PlayAudioClip_OneShotAsChild(AudioClip clip, Transform father, float minDistance, float volume, float pitch = 1)
	{
		GameObject go = new GameObject("One shot audio");

		// With no parent, the object is not attached and stays at the world origin.
		if (father)
		{
			go.transform.position = father.position;
			go.transform.parent = father;
		}

		AudioSource audioSource = go.AddComponent<AudioSource>();

		audioSource.clip = clip;
		audioSource.minDistance = minDistance;
		audioSource.volume = volume;
		audioSource.pitch = pitch;

		audioSource.Play();

		Destroy(go, clip.length / pitch);

		return audioSource;
	}

	// 无限重复播放
	public static AudioSource PlayAudioClip_LoopAsChild(AudioClip clip, Transform father, float minDistance, float volume, float pitch = 1)
	{
		// The looping source is never destroyed here, so the caller must stop or destroy it, or it
		// goes when its parent does.
		GameObject go = new GameObject("One shot audio");

		go.transform.position = father.position;
		go.transform.parent = father;

		AudioSource audioSource = go.AddComponent<AudioSource>();

		audioSource.clip = clip;
		audioSource.minDistance = minDistance;
		audioSource.volume = volume;
		audioSource.pitch = pitch;
		audioSource.loop = true;

		audioSource.Play();

		return audioSource;
	}

	//---------------
}
