/*
 * Shows the tutorial steps for the current language one at a time with the game paused, moving on
 * each time CloseTutorial is called, and records the tutorial as finished after the last step.
 */
using UnityEngine;

public class GameTutorial : MonoBehaviour {
	public Tutorial[] tutorials_cn;
	public Tutorial[] tutorials_en;
	public Tutorial[] tutorials;
	
	
	int nowStep = 0;



	public void CheckTutorialWasFinished () {
		if (!PlayerInformation.wasTutorialFinished) {
			if(Localization.language == "简体中文"){
				tutorials = tutorials_cn;
			}else{
				tutorials = tutorials_en;
			}
			OpenTutorial ();
		} else {
			return;
		}
	}



	void OpenTutorial () {
		Time.timeScale = 0;
		tutorials[nowStep].ShowTutorial (this);
	}


	public void CloseTutorial () {
		// Time runs again only until Next pauses it for the following step; after the last step it
		// stays at 1.
		Time.timeScale = 1;
		nowStep++;
		if (nowStep < tutorials.Length) {
			Next ();
		} else {
			Finish ();
		}
	}

	

	void Next () {
		OpenTutorial ();
	}

	void Finish () {
		PlayerInformation.TutorialFinish ();
	}
}
