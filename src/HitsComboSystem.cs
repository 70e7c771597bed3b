/*
 * Counts hits that land within 6 s of each other as one combo; each hit adds 1 plus 0.05 per
 * earlier hit in the combo to the score (1.1 for the third) and shows the count. The best combo is
 * only recorded when a combo lapses.
 */
using UnityEngine;

public class HitsComboSystem : MonoBehaviour {
	[SerializeField] ComboUI comboUI;
	
	public int maxHitsCombo = 1;
	int hitsComboCount = 1;

	public float hitsComboScore = 0;
	float lastTime;

	public void Hit () {
		if (Time.time - lastTime < 6) {
			hitsComboCount++;
		} else {
			if (maxHitsCombo < hitsComboCount) {
				maxHitsCombo = hitsComboCount;
			}

			hitsComboCount = 1;
		}

		hitsComboScore += (1 + (hitsComboCount - 1) * 0.05f) * 1;
		lastTime = Time.time;
		
		comboUI.SetCombo (hitsComboCount);
	}

	public void Reset () {
		maxHitsCombo = 1;
		hitsComboCount = 1;
		hitsComboScore = 0;
	}
}
