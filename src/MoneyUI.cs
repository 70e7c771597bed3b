/*
 * Shows the player's money total and a "+amount" gain popup using NGUI tweens and labels.
 * SetMoneyUI_Animation stores the gain, and half a second later Dalay restarts all four tweens,
 * reads the total from PlayerInformation.Money, shows the gain and plays a sound. ForceShow pins
 * the total visible so Hide leaves it alone until ForceHide clears the flag.
 */
using UnityEngine;

public class MoneyUI : MonoBehaviour
{
	[SerializeField]
	private AudioClip getMoneySound;
	[SerializeField]
	private TweenAlpha money_TweenAlpha;
	[SerializeField]
	private TweenScale money_TweenScale;
	[SerializeField]
	private UILabel money_UILabel;
	[SerializeField]
	private TweenAlpha getMoney_TweenAlpha;
	[SerializeField]
	private TweenScale getMoney_TweenScale;
	[SerializeField]
	private UILabel getMoney_UILabel;

	private bool forceShow;
	private int getMoney;

	public void SetMoneyUI_Animation(int getMoney)
	{
		this.getMoney = getMoney;
		// A second call within 0.5 seconds schedules another Dalay, and both use the latest stored
		// amount.
		Invoke("Dalay",0.5f);
	}

	public void SetMoneyUI(int getMoney)
	{
		// Sets the total label directly, with no animation, so the argument is shown as the total.
		money_UILabel.text = getMoney.ToString();
	}

	private void Dalay()
	{
		money_TweenAlpha.gameObject.SetActive(true);
		// Resetting before Play replays each tween from its start, even if it finished earlier.
		money_TweenAlpha.ResetToBeginning();
		money_TweenAlpha.Play();
		
		money_TweenScale.gameObject.SetActive(true);
		money_TweenScale.ResetToBeginning();
		money_TweenScale.Play();
		
		money_UILabel.text = PlayerInformation.Money.ToString();

		getMoney_TweenAlpha.gameObject.SetActive(true);
		getMoney_TweenAlpha.ResetToBeginning();
		getMoney_TweenAlpha.Play();

		getMoney_TweenScale.gameObject.SetActive(true);
		getMoney_TweenScale.ResetToBeginning();
		getMoney_TweenScale.Play();
		
		getMoney_UILabel.text = "+"+getMoney;

		//播放音效
		AudioSource.PlayClipAtPoint(getMoneySound, Vector3.zero, 0.5f);
	}

	public void ForceShow()
	{
		forceShow = true;
		money_UILabel.alpha = 1;
		getMoney_UILabel.alpha = 1;
		money_TweenAlpha.gameObject.SetActive(true);
		getMoney_TweenAlpha.gameObject.SetActive(false);
	}

	public void ForceHide()
	{
		forceShow = false;
		money_TweenAlpha.gameObject.SetActive(false);
	}
	
	public void Hide()
	{
		if(!forceShow)
		{
			money_TweenAlpha.gameObject.SetActive(false);
		}
		getMoney_TweenAlpha.gameObject.SetActive(false);
	}
}
