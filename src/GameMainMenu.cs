/*
 * Runs the main menu panel. On start it shows the title for the current localization language,
 * gives a blank name a random "Player" number, and fills in the name label, the country flag and
 * the best-score progress. The public methods are UI callbacks that toggle child objects, store
 * the chosen name and country in PlayerInformation, play the empty-name warning tweens, switch
 * scenes or open the rating page. OpenMenu reads the best score again, so the progress bar
 * includes a round that has just ended.
 */
using UnityEngine;

public class GameMainMenu : MonoBehaviour {
	[SerializeField] private GameObject startGameButton;
	[SerializeField] private GameObject gameName_cn;
	[SerializeField] private GameObject gameName_en;
	[SerializeField] private CountryAndFlag countryAndFlag;
	[SerializeField] private UILabel myName_UILabel;
	[SerializeField] private GameObject counrtyList;
	[SerializeField] private TweenAlpha cannotNull_TweenAlpha;
	[SerializeField] private TweenColor cannotNull_TweenColor;
	[SerializeField] private UISlider gameTarget_UISlider;
	[SerializeField] private UILabel bestScore_UILabel;

	void Start() {
		SetGameName();

		// Trim makes a name of only spaces count as blank. Random.Range with int arguments
		// excludes the upper bound, so the suffix runs from 0 to 999999.
		if (PlayerInformation.MyName.Trim() == string.Empty) {
			PlayerInformation.MyName = "Player" + Random.Range(0, 1000000);
		}
      
		myName_UILabel.text = PlayerInformation.MyName;
		countryAndFlag.SetCountryAndFlag(PlayerInformation.MyCountry);
		
		SetGameTargetScore();
	}

	public void OpenMenu() {
		gameObject.SetActive(true);
		SetGameTargetScore();
	}

	public void CloseMenu() {
		gameObject.SetActive(false);
	}

	public void ChooseScene() {
		if (Application.loadedLevel == 0) {
			Application.LoadLevel(1);
		} else {
			Application.LoadLevel(0);
		}
	}

	public void StartGameButtonOpen() {
		startGameButton.SetActive(true);
	}

	public void StartGameButtonClose() {
		startGameButton.SetActive(false);
	}

	public void SetGameName() {
		// Both titles are hidden first, so a language that matches neither case leaves no title
		// showing.
		gameName_cn.SetActive(false);
		gameName_en.SetActive(false);
		
		switch (Localization.language) {
		case "简体中文":
			gameName_cn.SetActive(true);
			break;
		case "English":
			gameName_en.SetActive(true);
			break;
		}
	}

	public void ShowCounrtyList() {
		counrtyList.SetActive(true);
	}

	public void HideCounrtyList() {
		counrtyList.SetActive(false);
	}

	public void SetCountryAndFlag(string countryName) {
		countryAndFlag.SetCountryAndFlag(countryName);
		HideCounrtyList();
		PlayerInformation.MyCountry = countryName;
   
	}

	public void SubmitName(string newName) {
		PlayerInformation.MyName = newName;
	}

	public void RandomName() {
		string name = "Player" + Random.Range(0, 1000000);
		myName_UILabel.text = name;
		PlayerInformation.MyName = name;
	}

	public void WarningNullName() {
		cannotNull_TweenAlpha.ResetToBeginning();
		cannotNull_TweenColor.ResetToBeginning();
		cannotNull_TweenAlpha.PlayForward();
		cannotNull_TweenColor.PlayForward();
	}

	private void SetGameTargetScore() {
		bestScore_UILabel.text = PlayerInformation.TheBestScore + "/10000";
		// The ratio is rounded to two decimals through its string form. For example, a best score
		// of 4567 gives 0.4567, then "0.46", then 0.46.
		gameTarget_UISlider.value = float.Parse((PlayerInformation.TheBestScore / 10000f).ToString("f2"));
	}

	public void Rate() {
		Application.OpenURL(RateURL.GetRateURL());
	}
}
