/*
 * Plays looping menu or gameplay music with fades. Switching while a clip plays fades the volume
 * to zero, stops the source and calls the requested play method again. That call now finds the
 * source idle and starts its clip with a fade-in to its own ceiling. The two fade coroutines are
 * started by name so each can stop the other, and the flags let a running loop notice it has been
 * overtaken.
 */
using UnityEngine;  
using System.Collections;

//管理遊戲BGM
public class GameBGM : MonoBehaviour
{
	[SerializeField]
	private AudioClip menuBGM;
	[SerializeField]
	private AudioClip gameBGM;

	//BGM發聲裝置
	[SerializeField]
	private AudioSource myAudioSource;
	//BGM音量
	private float volume = 0f;
	
	//BGM是否正在漸強音量
	[SerializeField]
	private bool isVolumeUping = false;
	//BGM是否正在漸弱音量
	[SerializeField]
	private bool isVolumeDowning = false;

	//系統音量最大值
	[Range(0f , 1f)]
	[SerializeField]
	private float maxVolume = 1f;
	

	//開始播放
	public void Play()
	{
		if(GameOptions.BGM == 1){
			if(myAudioSource.volume == 0f){
				//音量漸增
				StartCoroutine("VolumeUp", maxVolume);
			}
			else{
				// A source that is already audible keeps its level, and the fade field is synced
				// so that later fades start from it.
				volume = myAudioSource.volume;
			}
			
			myAudioSource.loop = true;
			myAudioSource.Play();
		}
	}
	//暫停播放
	private void Pause()
	{
		myAudioSource.Pause();
	}
	//停止播放
	public void Stop()
	{
		myAudioSource.Stop();
	}

	//沒有委托引用時 不可以把函數直接當委托傳入 要多做一次包裝
	public void SwitchBGM(DelegatePlay delegatePlay)
	{
		StartCoroutine("VolumeDown", delegatePlay);
	}

	//切換到Menu的BGM
	public void PlayMenuBGM()
	{
		if(GameOptions.BGM == 1){
			if(myAudioSource.isPlaying){
				SwitchBGM(PlayMenuBGM);
			}	
			else{
				maxVolume = 0.5f;
				//音量漸增
				StartCoroutine("VolumeUp", maxVolume);
				myAudioSource.clip = menuBGM;	
				myAudioSource.loop = true;
				myAudioSource.Play();
			}
		}
	}
	//切換到遊戲中的BGM
	public void PlayGameBGM()
	{
		if(GameOptions.BGM == 1){
			if(myAudioSource.isPlaying){
				SwitchBGM(PlayGameBGM);
			}	
			else{
				maxVolume = 0.25f;
				//音量漸增
				StartCoroutine("VolumeUp", maxVolume);
				myAudioSource.clip = gameBGM;	
				myAudioSource.loop = true;
				myAudioSource.Play();
			}
		}
	}

	//音量漸強
	private IEnumerator VolumeUp(float _maxVolume)
	{
		if(isVolumeDowning){
			isVolumeDowning = false;
			StopCoroutine("VolumeDown");
		}
		isVolumeUping = true;

		// Volume rises by the frame time, so a fade from 0 to the menu ceiling of 0.5 takes about
		// half a second.
		while(volume < _maxVolume)
		{
			volume += Time.deltaTime;
			volume = volume > _maxVolume ? _maxVolume : volume;
			myAudioSource.volume = volume;
			
			yield return null;
			
			if(isVolumeDowning)	
				break;
		}
		
		isVolumeUping = false;
	}
	//音量漸弱
	private IEnumerator VolumeDown(DelegatePlay delegatePlay)
	{
		if(isVolumeUping){
			isVolumeUping = false;
			StopCoroutine("VolumeUp");
		}
		isVolumeDowning = true;

		while(volume > 0f)
		{
			volume -= Time.deltaTime;
			volume = volume < 0f ? 0f : volume;
			myAudioSource.volume = volume;
			
			yield return null;
			
			if(isVolumeUping)	
				break;
		}
		
		isVolumeDowning = false;

		// The delegate runs only when no fade-in took over during the fade-out.
		if(!isVolumeUping){
			Stop();
			delegatePlay();
		}
	}


	public delegate void DelegatePlay();
}
