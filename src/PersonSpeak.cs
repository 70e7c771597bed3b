/*
 * Holds voice clip sets and a speaking flag. DelayPlay plays nowAudioClip at the world origin and
 * clears isSpeaking through SpeakEnd once the clip's length has passed. StopSpeak clears the flag
 * and cancels a pending DelayPlay.
 */
using UnityEngine;

public class PersonSpeak : MonoBehaviour 
{
	[SerializeField]
	private AudioClip[] voice_EatSomething;
	[SerializeField]
	private AudioClip[] voice_Hurt;
	[SerializeField]
	private AudioClip[] voice_Kill;
	[SerializeField]
	private AudioClip[] voice_Normal;

	private AudioClip nowAudioClip;
	private bool isSpeaking;

	private void SpeakEnd()
	{
		isSpeaking=false;
	}

	public void StopSpeak()
	{
		isSpeaking=false;
		CancelInvoke("DelayPlay");
	}

	public void PlayEatSomething()
	{
	}

	public void PlayHurt()
	{
	}

	public void PlayKill()
	{
	}

	public void PlayNormal()
	{
	}

	private void DelayPlay()
	{
		AudioSource.PlayClipAtPoint(nowAudioClip, Vector3.zero);
		Invoke("SpeakEnd",nowAudioClip.length);
	}
}
