/*
 * Runs the free gift popup. GetGift hides the big money icon, rolls a reward, shows it with a
 * scale tween, scatters the coin sprites, credits the player and reveals the back button a second
 * later. CloseMenu puts every piece back to its pre-gift state for the next opening.
 */
using UnityEngine;  

public class GameGiftMenu : MonoBehaviour
{	
	[SerializeField]
	private MoneyUI moneyUI;
	
	//禮物(錢)
	[SerializeField]
	private GameObject bigMoney;
	//獲得的錢(數字)
	[SerializeField]
	private UILabel getMoneyCount_UILabel;
	[SerializeField]
	private TweenScale getMoneyCount_TweenScale;

	//禮物(錢幣)
	[SerializeField]
	private TweenPosition[] smallMoney_TweenPositions;

	//返回按鈕
	[SerializeField]
	private GameObject backButton;

	private int getMoneyCount;
	[SerializeField]
	private GameManager gameManager;
	
	public void OpenMenu()
	{
		gameObject.SetActive(true);
	}
	public void CloseMenu()
	{
		gameObject.SetActive(false);
		ResetSmallMoneys();
		bigMoney.SetActive(true);
		getMoneyCount_UILabel.gameObject.SetActive(false);
		backButton.SetActive(false);
	}

	public void GetGift()
	{
		bigMoney.SetActive(false);
		getMoneyCount_UILabel.gameObject.SetActive(true);
		// The upper bound is exclusive for integers, so the reward is 800 to 1499.
		getMoneyCount = Random.Range(800 , 1500);
		getMoneyCount_UILabel.text = "+" + getMoneyCount;
		getMoneyCount_TweenScale.ResetToBeginning();
		getMoneyCount_TweenScale.Play();

		foreach(TweenPosition smallMoney in smallMoney_TweenPositions){
			smallMoney.gameObject.SetActive(true);
			// Each coin flies to a random point from -380 to 380 across and -270 to 270 up.
			smallMoney.to = new Vector3(Random.Range(-380 , 381) ,Random.Range(-270 , 271) ,0f);

			smallMoney.ResetToBeginning();
			smallMoney.Play();
		}

		PlayerInformation.Money += getMoneyCount;
		moneyUI.SetMoneyUI_Animation(getMoneyCount);


		Invoke("OpenBackButton", 1f);


	}

	private void ResetSmallMoneys()
	{
		foreach(TweenPosition smallMoney in smallMoney_TweenPositions){
			smallMoney.transform.localPosition = Vector3.zero;
			smallMoney.gameObject.SetActive(false);
		}
	}

	private void OpenBackButton()
	{
		backButton.SetActive(true);
	}

	private void ShowPlayerMoney()
	{
		gameManager.PlayGetMoneySound();
	}
}
