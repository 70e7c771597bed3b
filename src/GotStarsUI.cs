/*
 * Writes score, needed score and stars into one label, in English when the language is "English"
 * and in Chinese otherwise, for example "120/200 Get 2".
 */
using UnityEngine;

public class GotStarsUI : MonoBehaviour {

	[SerializeField]
	UILabel scoreAndStar_UILabel;

	public void UpdateScoreAndStar (int score, int needScore, int star) {
		if (Localization.language == "English") {
			scoreAndStar_UILabel.text = score + "/" + needScore + " Get " + star;
		} else {
			scoreAndStar_UILabel.text = score + "/" + needScore + "获得" + star;
		}
	}
}
