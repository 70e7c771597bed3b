/*
 * Shows the free-gift countdown on a game-over panel. While the panel is open, it checks the gift
 * timer once a second and switches between a waiting view, which shows the remaining hh:mm:ss, and
 * a gift-ready view. States 0, 1 and 2 mean waiting for network time, counting down and gift
 * ready; the starting value 99 forces the first update.
 */
using UnityEngine;

public class GameOverMenu : MonoBehaviour
{
	[SerializeField]
	private FreeGiftTimer freeGiftTimer;
	[SerializeField]
	private UILabel getNextFreeGiftLeftTime_UILabel;
	[SerializeField]
	private GameObject getNextFreeGiftLeftTime_WaitForTime;
	[SerializeField]
	private GameObject getNextFreeGiftLeftTime_GetGift;
	private int freeGiftState = 99;

	
	public void OpenMenu()
	{
		gameObject.SetActive(true);
		// Cancelling first means reopening the panel never leaves two checks running.
		CancelInvoke ("CheckFreeGiftTime");
		InvokeRepeating ("CheckFreeGiftTime", 0F, 1F);
	}
	
	public void CloseMenu()
	{
		gameObject.SetActive(false);
		CancelInvoke ("CheckFreeGiftTime");
	}


	private void CheckFreeGiftTime()
	{
		if(freeGiftTimer.getNetworkTimeCompleted)
		{
			if(freeGiftTimer.canGetGift)
			{
				if(freeGiftState != 2)
				{
					freeGiftState = 2;
					getNextFreeGiftLeftTime_WaitForTime.SetActive(false);
					getNextFreeGiftLeftTime_GetGift.SetActive(true);
				}
			}
			else
			{
				if(freeGiftState != 1)
				{
					freeGiftState = 1;
					getNextFreeGiftLeftTime_WaitForTime.SetActive(true);
					getNextFreeGiftLeftTime_GetGift.SetActive(false);
				}
				getNextFreeGiftLeftTime_UILabel.text = FormatConvetor.TimeFormatTo_hh_mm_ss(freeGiftTimer.leftSecond);
			}
		}
		else
		{
			if(freeGiftState != 0)
			{
				freeGiftState = 0;
				getNextFreeGiftLeftTime_WaitForTime.SetActive(true);
				getNextFreeGiftLeftTime_GetGift.SetActive(false);
				// Turning the label's GameObject off and on again re-applies the "Connecting" key.
				getNextFreeGiftLeftTime_UILabel.GetComponent<UILocalize>().key = "Connecting";
				getNextFreeGiftLeftTime_UILabel.gameObject.SetActive(false);
				getNextFreeGiftLeftTime_UILabel.gameObject.SetActive(true);
			}
		}
	}
}
