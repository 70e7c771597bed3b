/*
 * Menu callbacks for the shadow and music options. Each toggle reads the stored GameOptions value,
 * saves the opposite value, applies it and switches its button's on or off look. The menu also
 * opens store pages and restores purchases through Unibiller.
 */
using UnityEngine;

public class GameOptionsMenu : MonoBehaviour {
   [SerializeField] private GameBGM gameBGM;
   [SerializeField] private UIButtonEffect shadow_UIButtonEffect;
   [SerializeField] private UIButtonEffect bgm_UIButtonEffect;
   
	public void OpenMenu() {
      gameObject.SetActive(true);
   }
   
   public void CloseMenu() {
      gameObject.SetActive(false);
	}

   public void ShadowButton() {
      if (GameOptions.Shadow == 0) {
         OpenCloseFitShadows();
      } else {
         CloseShadows();
      }
   }

   public void OpenCloseFitShadows() {
      GameOptions.Shadow = 1;
      
      // Shadows on selects quality level 0 and shadows off selects level 2, with expensive changes
      // applied. Which level has shadows depends on the project's quality settings.
      QualitySettings.SetQualityLevel(0, true);
      shadow_UIButtonEffect.SetButtonState_On();
   }
   
   public void CloseShadows() {
      GameOptions.Shadow = 0;
      QualitySettings.SetQualityLevel(2, true);
		shadow_UIButtonEffect.SetButtonState_Off();
	}

   public void BGMButton() {
      if (GameOptions.BGM == 0) {
         OpenBGM();
      } else {
         CloseBGM();
      }
   }

   public void OpenBGM() {
      GameOptions.BGM = 1;
      gameBGM.Play();
      bgm_UIButtonEffect.SetButtonState_On();
   }
   
   public void CloseBGM() {
      GameOptions.BGM = 0;
      gameBGM.Stop();
      bgm_UIButtonEffect.SetButtonState_Off();
   }
   
   public void MoreGames() {
      // iPhone builds open the App Store page; every other platform gets a market link.
      if (Application.platform == RuntimePlatform.IPhonePlayer) {
         Application.OpenURL("https://itunes.apple.com/us/artist/example-studio/id000000000?mt=8");
      } else {
         Application.OpenURL("market://developer?id=Example+Studio");
      }
   }

   public void GameRating() {
      Application.OpenURL(RateURL.GetRateURL());
   }

	public void Restore() {
		Unibiller.restoreTransactions();
	}
}
