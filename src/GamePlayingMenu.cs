/*
 * Runs the in-game HUD. At Start it places the turbo and fire buttons for the screen's aspect
 * ratio. When opened, it resets the best score, combo counters, live leaderboard and score bar. It
 * replays fade and scale tweens for reload, item and money notices. The show and hide methods only
 * switch notice objects on and off, except that the poison-gas warning also starts and stops an
 * outline colour effect.
 */
using UnityEngine;

public class GamePlayingMenu : MonoBehaviour
{	
	[SerializeField]
	private TweenAlpha tips_Reloading_TweenAlpha;	// 武器換彈提示圖示
	[SerializeField]
	private TweenAlpha tips_GetItem_TweenAlpha;	// 吃到道具的黑幕提示圖示
	[SerializeField]
	private UILabel tips_GetItem_UILabel;

	[SerializeField]
	private TweenAlpha money_TweenAlpha;
	[SerializeField]
	private TweenScale money_TweenScale;
	[SerializeField]
	private UILabel money_UILabel;

	[SerializeField]
	private TweenAlpha warning_LeaveThePoisonGas_TweenAlpha;
	[SerializeField]
	private UILabelOutLineColor warning_LeaveThePoisonGas_UILabelOutLineColor;

	[SerializeField]
	private GameObject gameTarget;
	 

	[SerializeField]
	private UILabel time_UILabel;
	[SerializeField]
	private RealTimeLeaderboard realTimeLeaderboard;
	[SerializeField]
	private GameTimeSystem gameTimeSystem;

	public LvAndExpUI lvAndExpUI;
	public GotStarsUI gotStarsUI;

	public ComboUI hits_ComboUI;
	public ComboUI kills_ComboUI;

	[SerializeField]
	private UILabel myBestScore_UILabel;
	[SerializeField]
	private GameObject lightGO;

	[SerializeField]
	private UIWidget turboButton_UIWidget;
	[SerializeField]
	private UIWidget fireButton_UIWidget;
 
	public WeaponUI weaponUI;
	public UISlider score_UISlider;
	public UILabel nowScore_UILabel;
	
	private void Start()
	{
		// Only the 4:3, 16:10 and 16:9 ratios are adjusted; any other ratio keeps the button
		// layout from the scene. In every case the turbo button spans 100×100 and the fire button
		// 144×120, and only the anchor offsets and scale change. For example, 4:3 scales both
		// buttons to 0.75 and lifts the turbo button to 190–290.
		if (ScreenResolution.screenResolutionRate_Width == 4 && ScreenResolution.screenResolutionRate_Height == 3)
		{
			turboButton_UIWidget.transform.localScale = Vector3.one*0.75F;
			turboButton_UIWidget.leftAnchor.absolute = -146;
			turboButton_UIWidget.rightAnchor.absolute = -46;
			turboButton_UIWidget.bottomAnchor.absolute = 190;
			turboButton_UIWidget.topAnchor.absolute = 290;
			
			
			fireButton_UIWidget.transform.localScale = Vector3.one*0.75F;
			fireButton_UIWidget.leftAnchor.absolute = -260;
			fireButton_UIWidget.rightAnchor.absolute = -116;
			fireButton_UIWidget.bottomAnchor.absolute = 45;
			fireButton_UIWidget.topAnchor.absolute = 165;
		}
		else if (ScreenResolution.screenResolutionRate_Width == 16 && ScreenResolution.screenResolutionRate_Height == 10)
		{
			// 16:10 sits between the other two: it uses scale 0.9 and places the fire button's
			// left edge at -361, against -399 for 16:9.
			turboButton_UIWidget.transform.localScale = Vector3.one*0.9F;
			turboButton_UIWidget.leftAnchor.absolute = -170;
			turboButton_UIWidget.rightAnchor.absolute = -70;
			turboButton_UIWidget.bottomAnchor.absolute = 66;
			turboButton_UIWidget.topAnchor.absolute = 166;
			
			
			fireButton_UIWidget.transform.localScale = Vector3.one*0.9F;
			fireButton_UIWidget.leftAnchor.absolute = -361;
			fireButton_UIWidget.rightAnchor.absolute = -217;
			fireButton_UIWidget.bottomAnchor.absolute = 56;
			fireButton_UIWidget.topAnchor.absolute = 176;
		}
		else if (ScreenResolution.screenResolutionRate_Width == 16 && ScreenResolution.screenResolutionRate_Height == 9)
		{
			turboButton_UIWidget.transform.localScale = Vector3.one;
			turboButton_UIWidget.leftAnchor.absolute = -173;
			turboButton_UIWidget.rightAnchor.absolute = -73;
			turboButton_UIWidget.bottomAnchor.absolute = 66;
			turboButton_UIWidget.topAnchor.absolute = 166;
			
			
			fireButton_UIWidget.transform.localScale = Vector3.one;
			fireButton_UIWidget.leftAnchor.absolute = -399;
			fireButton_UIWidget.rightAnchor.absolute = -255;
			fireButton_UIWidget.bottomAnchor.absolute = 56;
			fireButton_UIWidget.topAnchor.absolute = 176;
		}
	}

	public void OpenMenu()
	{
		gameObject.SetActive(true);
		// The best score is read once when the menu opens and is not refreshed while it stays
		// open.
		myBestScore_UILabel.text = PlayerInformation.TheBestScore.ToString();
		hits_ComboUI.Initialized();
		kills_ComboUI.Initialized();
		realTimeLeaderboard.Initialized ();
		lightGO.SetActive(true);
		// SetScore(0) empties the score bar so a new round starts from zero.
		SetScore(0);
	}

	public void CloseMenu()
	{
		gameObject.SetActive(false);
		realTimeLeaderboard.Reset();
		lightGO.SetActive(false);
	}
	
	public void WeaponReloading()
	{
		tips_Reloading_TweenAlpha.gameObject.SetActive(true);
		// Resetting the tween before Play restarts the fade from its first frame even if the last
		// one is still running, so back-to-back reloads each show a full flash.
		tips_Reloading_TweenAlpha.ResetToBeginning();
		tips_Reloading_TweenAlpha.Play();
	}
	
	public void GetMoney()
	{
		money_TweenAlpha.gameObject.SetActive(true);
		money_TweenAlpha.ResetToBeginning();
		money_TweenAlpha.Play();

		money_TweenScale.gameObject.SetActive(true);
		money_TweenScale.ResetToBeginning();
		money_TweenScale.Play();

		// The label shows the player's total money after the pickup, not the amount gained.
		money_UILabel.text = PlayerInformation.Money.ToString();
	}
	
	public void HideGetItemUI()
	{
		tips_GetItem_TweenAlpha.gameObject.SetActive(false);
	}
	
	public void HideWeaponReloadingUI()
	{
		tips_Reloading_TweenAlpha.gameObject.SetActive(false);
	}
	
	public void HideMoneyUI()
	{
		money_TweenAlpha.gameObject.SetActive(false);
	}

	public void ShowWarning_LeaveThePoisonGas()
	{
		warning_LeaveThePoisonGas_TweenAlpha.gameObject.SetActive(true);
		warning_LeaveThePoisonGas_UILabelOutLineColor.Play();
	}

	public void HideWarning_LeaveThePoisonGas()
	{
		warning_LeaveThePoisonGas_TweenAlpha.gameObject.SetActive(false);
		warning_LeaveThePoisonGas_UILabelOutLineColor.Stop();
	}
	
	private void ShowGameTarget()
	{
		gameTarget.SetActive(true);
	}

	private void HideGameTarget()
	{
		gameTarget.SetActive(false);
	}

	public void SetScore(int score)
	{
		// The bar fills toward a fixed 10000: a score of 2500 gives a value of 0.25 and the text
		// "2500/10000". Dividing by a float keeps scores below 10000 from truncating to 0.
		score_UISlider.value = score/10000F;
		nowScore_UILabel.text = score+"/10000";
	}
}
