/*
 * Drives the game-over panel. While the panel is open, it checks the free-gift timer and ad
 * availability once a second and switches paired "available" and "unavailable" objects. It also
 * lists ranking rows and grants coins after a rewarded video. OpenMenu first refreshes the video
 * button and its reward label, then starts both checks, then picks the share label key. CloseMenu
 * removes the rows and stops both checks. The second open/close pair only shows or hides the
 * panel.
 */
using UnityEngine;

public class GameOverLeaderboardMenu : MonoBehaviour
{
	[SerializeField]
	private GameManager gameManager;

	[SerializeField]
	private MoneyUI moneyUI;

	[SerializeField]
	private ShareMenu shareMenu;

	[SerializeField]
	private GameObject gameOverLeaderboardPlayerInfo_Prefab;

	[SerializeField]
	private Transform instantiatePoint;
 
	[SerializeField]
	private GameOverLeaderboardPlayerInfo myGameOverLeaderboardPlayerInfo;
	
	[SerializeField]
	private FreeGiftTimer freeGiftTimer;
	[SerializeField]
	private UILabel getNextFreeGiftLeftTime_UILabel;
	[SerializeField]
	private GameObject hasGift_GO;
	[SerializeField]
	private GameObject hasNotGift_GO;
	/// <summary>
	/// Holds the last applied gift state (0 waiting for network time, 1 counting down, 2 gift
	/// ready) so objects are switched only when the state changes. The starting value 99 matches
	/// none of these, so the first check always applies a state.
	/// </summary>
	private int freeGiftState = 99;

	[SerializeField]
	private AD ad;
	[SerializeField]
	private GameObject hasAD_GO;
	[SerializeField]
	private GameObject hasNotAD_GO;
	[SerializeField]
	private GameObject waterVideo;
	[SerializeField]
	private UILabel watchVideoMoney_UILabel;

	[SerializeField]
	private UILocalize share_UILocalize;


	public void OpenMenu()
	{
		Reset();
		gameObject.SetActive(true);
		// Cancelling before InvokeRepeating stops repeated OpenMenu calls from stacking several
		// one-second checks. A start delay of 0 runs the first check at once.
		CancelInvoke ("CheckFreeGiftTime");
		InvokeRepeating ("CheckFreeGiftTime", 0F, 1F);
		CancelInvoke ("CheckAD");
		InvokeRepeating ("CheckAD", 0F, 1F);
		Initialized ();
	}
	
	public void CloseMenu()
	{
		ClearPlayerInfos ();
		gameObject.SetActive(false);
		CancelInvoke ("CheckFreeGiftTime");
		CancelInvoke ("CheckAD");
	}

	private void Initialized()
	{
		if (!PlayerInformation.IsShared)
		{
			share_UILocalize.key = "Share+2000";
		}
		else
		{
			share_UILocalize.key = "Share";
		}

		// Turning the localize component off and on again makes it apply the key that was just
		// set.
		share_UILocalize.enabled = false;
		share_UILocalize.enabled = true;
	}

	public void OpenMenu2()
	{
		gameObject.SetActive(true);
	}
	
	public void CloseMenu2()
	{
		gameObject.SetActive(false);
	}

	public void InstantiatePlayerInfos(RankingInfo[] rankingInfos)
	{
		for (int i = 0; i < rankingInfos.Length; i ++)
		{
			GameObject row_GO = Instantiate(gameOverLeaderboardPlayerInfo_Prefab);
			row_GO.transform.parent = instantiatePoint;
			// Rows step 64 units down from -18: row 0 sits at -18, row 1 at -82 and row 2 at -146.
			row_GO.transform.localPosition = new Vector3(0f, -18f+i*-64, 0f);
			row_GO.transform.localScale = new Vector3(1.17f, 1.17f, 1.17f);

			PlayerInfo playerInfo = PlayerManageSystem.GetPlayerInfo(rankingInfos[i].id);
			// The local player's entry also fills the fixed own-row widget, uses
			// PlayerInformation.MyStars instead of the stored star count, and passes the highlight
			// flag.
			if(!PlayerManageSystem.IsMyID(playerInfo.id))
			{
				// The rank text is the array position plus one, so the caller's order sets the
				// ranking.
				row_GO.GetComponent<GameOverLeaderboardPlayerInfo>().Initialized((i+1).ToString(), playerInfo.name, playerInfo.country, playerInfo.stars, playerInfo.kill, playerInfo.score, playerInfo.totalScore, playerInfo.usingPlaneIndex, false);
			}
			else
			{
				myGameOverLeaderboardPlayerInfo.Initialized((i+1).ToString(), playerInfo.name, playerInfo.country, PlayerInformation.MyStars, playerInfo.kill, playerInfo.score, playerInfo.totalScore, playerInfo.usingPlaneIndex, true);
				row_GO.GetComponent<GameOverLeaderboardPlayerInfo>().Initialized((i+1).ToString(), playerInfo.name, playerInfo.country, PlayerInformation.MyStars, playerInfo.kill, playerInfo.score, playerInfo.totalScore, playerInfo.usingPlaneIndex, true);
			}
		}
	}

	public void ClearPlayerInfos()
	{
		// Destroy takes effect at the end of the frame, so counting down from the last child
		// reaches every child once.
		for (int i = instantiatePoint.childCount-1; i >= 0; i --)
		{
			Destroy(instantiatePoint.GetChild(i).gameObject);
		}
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
					hasGift_GO.SetActive(true);
					hasNotGift_GO.SetActive(false);
				}
			}
			else
			{
				if(freeGiftState != 1)
				{
					freeGiftState = 1;
					hasGift_GO.SetActive(false);
					hasNotGift_GO.SetActive(true);
				}
				// In the countdown state the remaining-time text is rewritten on every tick, not
				// only when the state changes.
				getNextFreeGiftLeftTime_UILabel.text = FormatConvetor.TimeFormatTo_hh_mm_ss(freeGiftTimer.leftSecond);
			}
		}
		else
		{
			if(freeGiftState != 0)
			{
				freeGiftState = 0;
				hasGift_GO.SetActive(false);
				hasNotGift_GO.SetActive(true);
				// Turning the label's GameObject off and on makes its localize component pick up
				// the "Connecting" key.
				getNextFreeGiftLeftTime_UILabel.GetComponent<UILocalize>().key = "Connecting";
				getNextFreeGiftLeftTime_UILabel.gameObject.SetActive(false);
				getNextFreeGiftLeftTime_UILabel.gameObject.SetActive(true);
			}
		}
	}

	private void CheckAD()
	{
		if(ad.HasUnityAD() || ad.HasGoogleAD())
		{
			hasAD_GO.SetActive(true);
			hasNotAD_GO.SetActive(false);
		}
		else
		{
			hasAD_GO.SetActive(false);
			hasNotAD_GO.SetActive(true);
		}
	}

	public void WatchVideo()
	{
		// A Unity ad takes priority over a Google ad. When neither is available, nothing happens.
		if(ad.HasUnityAD())
		{
			ad.WatchVideo(1, WatchVideoFinished_UnityAD);
		}
		else if(ad.HasGoogleAD())
		{
			ad.WatchVideo(2, WatchVideoFinished_GoogleAD);
		}
	}

	public void WatchVideoFinished_UnityAD()
	{
		// A Unity ad pays 1000 coins and a Google ad pays 150. The video button is then hidden
		// until Reset shows it again on the next OpenMenu.
		PlayerInformation.Money += 1000;
		waterVideo.SetActive(false);
		moneyUI.SetMoneyUI_Animation(1000);
	}
	
	public void WatchVideoFinished_GoogleAD()
	{
		PlayerInformation.Money += 150;
		waterVideo.SetActive(false);
		moneyUI.SetMoneyUI_Animation(150);
	}

	public void GiveMeGrade()
	{
		Application.OpenURL(RateURL.GetRateURL());
	}

	public void Share()
	{
		shareMenu.OpenMenu();
	}

	public void GetFreeGift()
	{
		freeGiftTimer.CalculateTheLastGotFreeGiftDateTime();
	}

	private void Reset()
	{
		if (ad.HasUnityAD() || ad.HasGoogleAD())
		{
			waterVideo.SetActive(true);
		}
		else
		{
			waterVideo.SetActive(false);
		}

		// The reward label follows the same priority as WatchVideo: 1000 when a Unity ad is
		// available, otherwise 150. Only the "English" language gets the English text.
		if (ad.HasUnityAD())
		{
			if(Localization.language == "English")
			{
				watchVideoMoney_UILabel.text = "+1000 Coins";
			}
			else
			{
				watchVideoMoney_UILabel.text = "+1000金币";
			}
		}
		else
		{
			if(Localization.language == "English")
			{
				watchVideoMoney_UILabel.text = "+150 Coins";
			}
			else
			{
				watchVideoMoney_UILabel.text = "+150金币";
			}
		}
	}
}
