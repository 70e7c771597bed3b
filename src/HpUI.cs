/*
 * Sizes a single HP slider to the maximum HP and sets its fill to current HP over maximum.
 */
using UnityEngine;

public class HpUI : MonoBehaviour {
	[SerializeField]
	UISlider hpValue_UISlider;

	int maxHp;
	[SerializeField]
	GameObject hpUI_Prefab;

	[SerializeField]
	GameObject[] hpUIs;

	[SerializeField]
	UISlider hp_UISlider;

	float hpRate;

	bool isInitialized = false;

	public void Initialize (int maxHp, int nowHp) {
		if (this.maxHp != maxHp) {
			this.maxHp = maxHp;
		}

		InitializeHpUI (maxHp);
		SetHp (nowHp);
	}

	public void SetHp (int nowHpCount) {
		// Uses hpRate from Initialize; before that it is 0 and the bar reads empty. Example: max
		// 20 and hp 5 give 0.25.
		hp_UISlider.value = hpRate * nowHpCount;
	}

	void InitializeHpUI (int maxHpCount) {
		// Width grows by 39 for each full 12 HP above the first, by integer division: max 12 gives
		// 42, 13 gives 81, 25 gives 120.
		hp_UISlider.GetComponent<UISprite> ().width = 42 + ((maxHpCount - 1) / 12 * 39);

		// A maxHpCount of 0 gives a float Infinity here rather than an exception.
		hpRate = 1f / maxHpCount;
	}

	GameObject InstantiateHpUI () {
		GameObject go = Instantiate (hpUI_Prefab);

		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localEulerAngles = new Vector3 (0, 0, 0);

		return go;
	}

	void SetGameObjectActive (GameObject go, bool active) {
		if (go.activeSelf != active) {
			go.SetActive (active);
		}
	}

	void Clear () {
		for (int i = hpUIs.Length - 1; i >= 0; i--) {
			Destroy (hpUIs [i]);
		}
	}
}
