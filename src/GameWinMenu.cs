/*
 * Plays a timed win sequence. OpenMenu hides every part, then scheduled Invoke calls reveal the
 * win banner in the current language, the particles, two sounds, the money gained and the total,
 * and finally the buttons. Each step is a separate method started by its name as a string, so a
 * method's name must match the string that schedules it. CloseMenu hides the menu and the particle
 * camera.
 */
using UnityEngine;

public class GameWinMenu : MonoBehaviour {
	[SerializeField]
	GameObject buttons;
	[SerializeField]
	GameObject particleCamera;
	
	[SerializeField]
	GameObject win;
	[SerializeField]
	GameObject win_cn_UILabel;
	[SerializeField]
	GameObject win_en_UILabel;
	[SerializeField]
	AudioClip audioClip;
	[SerializeField]
	UILabel playerMoney_UILabel;
	[SerializeField]
	UILabel add_playerMoney_UILabel;

	[SerializeField]
	GameManager gameManager;

	public void OpenMenu () {
		particleCamera.SetActive (false);
		buttons.SetActive (false);
		gameObject.SetActive (true);
		add_playerMoney_UILabel.gameObject.SetActive (false);
		playerMoney_UILabel.gameObject.SetActive (false);
		
		win.SetActive (false);
		
		// Timeline from this call: banner at 3 s, particles and first sound at 3.175 s, second
		// sound at 3.675 s, money gained at 5 s, total at 5.25 s, buttons at 6 s, and the money
		// gained hidden again at 10 s. Invoke follows scaled time, so a Time.timeScale of 0 holds
		// the sequence.
		Invoke ("ShowUI", 3);
		Invoke ("OpenParticleCamera", 3.175f);
		Invoke ("PlayAudio", 3.175f);
		Invoke ("PlayAudio", 3.675f);
		
		Invoke ("ShowAddPlayerMoney", 5);
		Invoke ("ShowPlayerMoney", 5.25f);
		
		Invoke ("Button", 6);
		Invoke ("HideAddMoneyUI", 10f);
	}

	public void CloseMenu () {
		particleCamera.SetActive (false);
		gameObject.SetActive (false);
	}

	void Button () {
		buttons.SetActive (true);
	}

	void ShowUI () {
		win.SetActive (true);

		if(Localization.language == "简体中文"){
			win_cn_UILabel.SetActive (true);
		}else{
			win_en_UILabel.SetActive (true);
		}

		TweenAlpha tweenAlpha = win.GetComponent<TweenAlpha> ();
		TweenScale tweenScale = win.GetComponent<TweenScale> ();

		// Rewinding before playing makes the fade and scale run from the start on every win, not
		// only the first.
		tweenAlpha.ResetToBeginning ();
		tweenAlpha.Play ();
		tweenScale.ResetToBeginning ();
		tweenScale.Play ();
	}

	void OpenParticleCamera () {
		particleCamera.SetActive (true);
	}

	void PlayAudio () {
		AudioSource.PlayClipAtPoint (audioClip, Vector3.zero);
	}
	
	void ShowAddPlayerMoney () {
		add_playerMoney_UILabel.gameObject.SetActive (true);
		TweenScale tweenScale = add_playerMoney_UILabel.GetComponent<TweenScale> ();
		tweenScale.ResetToBeginning ();
		tweenScale.Play ();
	}
	
	void ShowPlayerMoney () {
		gameManager.PlayGetMoneySound ();
		playerMoney_UILabel.gameObject.SetActive (true);
		TweenScale tweenScale = playerMoney_UILabel.GetComponent<TweenScale> ();
		tweenScale.ResetToBeginning ();
		tweenScale.Play ();
		
		// The total is read when this fires, so it shows whatever PlayerInformation.Money holds
		// 5.25 s after OpenMenu.
		playerMoney_UILabel.text = PlayerInformation.Money.ToString ();
	}

	public void HideAddMoneyUI () {
		add_playerMoney_UILabel.gameObject.SetActive (false);
	}
}
