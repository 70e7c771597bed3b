/*
 * Drives one plane's overhead UI from a pooled object: name, HP, level and experience, crown,
 * level-up banner and a reload indicator. Intialized must run first, because it caches the
 * transform and binds the follow target. Each LateUpdate snaps the UI to the target and fills the
 * reload sprite. Recycle hands the object back to the pool, and the next Intialized resets the
 * crown and reload state.
 */
using UnityEngine;

public class PlaneUIs : MonoBehaviour {
	private Transform followTarget;
	private Transform myTransform;
	[SerializeField]
	private UILabel name_UILable;
	[SerializeField]
	private HpUI hpUI;
	[SerializeField]
	private WeaponUI weaponUI;
	[SerializeField]
	private TweenCombo levelUp_tweenCombo;
	[SerializeField]
	private LvAndExpUI lvAndExpUI;
	[SerializeField]
	private GameObject crownUI;
	[SerializeField]
	private GameObject reloadUI;
	[SerializeField]
	private UISprite reloading_UISprite;

	private bool isReloading;
	private float reloading_fillAmount;

	public void Intialized(Transform followTarget, string name, int maxHp, int nowHp, int maxAmmoCount, int lv, float expRate, bool isAI){
		TakeOffCrown();

		myTransform = transform;

		this.followTarget = followTarget;
		name_UILable.text = name;
		hpUI.Initialize(maxHp, nowHp);
		lvAndExpUI.SetLvAndExp(lv, expRate, false);

		// Only non-AI planes replace the serialized weaponUI with the one on the object tagged
		// GamePlayingMenu. AI planes keep the serialized one for SetAmmoCount.
		if(!isAI){
			weaponUI = GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().weaponUI;
			weaponUI.Initialized(maxAmmoCount);
		}

		Reloaded();
	}

	public void SetHp(int maxHp, int nowHp){
		hpUI.SetHp(nowHp);
	}

	public void SetAmmoCount(int nowAmmoCount){
		weaponUI.SetAmmoCount(nowAmmoCount);
	}

	public void Reloading(){
		reloadUI.SetActive(true);
		isReloading = true;
		// The fill restarts at zero on every Reloading call. LateUpdate then advances it.
		reloading_fillAmount = 0;
	}

	public void Reloaded(){
		reloadUI.SetActive(false);
		isReloading = false;
	}

	public void SetLevelAndExp(int lv, float expRate, bool isLevelUp){
		lvAndExpUI.SetLvAndExp(lv, expRate, isLevelUp);
		if(isLevelUp){
			levelUp_tweenCombo.gameObject.SetActive(true);
			levelUp_tweenCombo.PlayForward();
			CancelInvoke("HideLevelUp");
			// A repeated level-up cancels the pending hide, so the banner stays up for 3 s after
			// the latest one.
			Invoke("HideLevelUp", 3);
		}
	}

	private void HideLevelUp(){
		levelUp_tweenCombo.gameObject.SetActive(false);
	}

	public void PutOnCrown(){
		crownUI.SetActive(true);
	}

	public void TakeOffCrown(){
		crownUI.SetActive(false);
	}

	public void Recycle(){
		GamePool.planeUIsPool.Recycle(gameObject);
	}

	/// <summary>
	/// LateUpdate runs after Update, so the UI uses the target's position for this frame.
	/// </summary>
	private void LateUpdate (){
		if(followTarget){
			myTransform.position = followTarget.position;
		}

		if(isReloading){
			// The fill grows by 0.333 per second and is clamped at 1, so it is full after about 3
			// s. Example: at 1.5 s it is near 0.5.
			reloading_fillAmount += Time.deltaTime*0.333f;
			reloading_fillAmount = reloading_fillAmount>1?1:reloading_fillAmount;
			reloading_UISprite.fillAmount = reloading_fillAmount;
		}
	}
}
