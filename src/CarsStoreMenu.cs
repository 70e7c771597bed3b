/*
 * Runs the vehicle store screen. LateUpdate watches the drag control's selected index, and when it
 * changes it swaps the stat panels, refreshes the price labels and shows either the buy or the
 * choose button. Buying with in-game money deducts the price at once. Buying with real money only
 * starts a Unibiller purchase, and the completion event later marks the vehicle owned. OpenMenu
 * refreshes the ad offer and the money display and starts a once-per-second ad check that
 * CloseMenu cancels. Start registers the billing callbacks and initialises Unibiller, or disables
 * the menu when the inventory resource load returns null.
 */
using UnityEngine;

public class CarsStoreMenu : MonoBehaviour
{
	[SerializeField]
	private MoneyUI moneyUI;
	[SerializeField]
	private LDrag lDrag;
	[SerializeField]
	private UILabel carNeedMoney_Money_UILabel;
	[SerializeField]
	private UILabel carNeedMoney_Cash_UILabel;
	[SerializeField]
	private UILabel playerMoney_UILabel;
	[SerializeField]
	public CarInfo[] carInfos;
	[SerializeField]
	public PlaneInfoUI[] planeInfoUIs;
	[SerializeField]
	private GameObject buyCarButton;
	[SerializeField]
	private GameObject chooseCarButton;
	[SerializeField]
	private	GameObject lockButton;	
	[SerializeField]
	private AudioClip gotNewCarSound;
	[SerializeField]
	private AudioClip notEnoughMoneySound;
	/// <summary>
	/// Starts at -1 so the first LateUpdate sees a change and has no previous panel to play out.
	/// Every purchase and choose method acts on this index.
	/// </summary>
	[SerializeField]
	private int nowCarIndex = -1;
	[SerializeField]
	private int oldCarIndex = -1;
	[SerializeField]
	private GameObject lightGO;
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
	
	//初始化参数
	private void Awake()
	{
		// Expects planeInfoUIs to have at least as many entries as carInfos. Each panel gets its
		// vehicle's stats and starts closed, so only the selected one is later played in.
		for(int i = 0; i < carInfos.Length; i++)
		{
			planeInfoUIs[i].SetPlaneInfo(carInfos[i].hp, carInfos[i].maxLevel,carInfos[i].stunt);
			planeInfoUIs[i].Close();
		}
	}
	
	public void OpenMenu()
	{
		// Reset sets the ad offer and its reward text before the menu becomes visible.
		Reset();
		
		moneyUI.SetMoneyUI(PlayerInformation.Money);
		moneyUI.ForceShow();
		
		gameObject.SetActive(true);
		
		playerMoney_UILabel.text = PlayerInformation.Money.ToString();
		
		// LateUpdate reacts only when this index differs from nowCarIndex, so reopening on the
		// same vehicle keeps the panel and buttons from last time.
		lDrag.SetNowIndex(PlayerInformation.UsingCarIndex);
		
		// Cancelling first keeps repeated OpenMenu calls from stacking several CheckAD repeats.
		CancelInvoke("CheckAD");
		InvokeRepeating("CheckAD", 0f, 1f);
	}
	
	public void CloseMenu()
	{
		moneyUI.ForceHide();
		
		gameObject.SetActive(false);
		CancelInvoke("CheckFreeGiftTime");	
		CancelInvoke("CheckAD");
	}
	
	//更新显示
	private void LateUpdate()
	{
		// Comparing here in LateUpdate lets the drag control finish its Update for the frame
		// first.
		if(lDrag.nowIndex != nowCarIndex)
		{
			if(nowCarIndex >= 0)
			{
				planeInfoUIs[nowCarIndex].PlayOut();
			}
			nowCarIndex = lDrag.nowIndex;
			planeInfoUIs[nowCarIndex].PlayIn();
			
			UpdateCarUIsInfo();
			IsOwn();
		}
	}
	
	//更新飞机信息
	private void UpdateCarUIsInfo()
	{
		//金币
		if(carInfos[nowCarIndex].money != 300000)
		{
			// A money price of exactly 300000 hides the coin price and centres the dollar label at
			// x 0. Any other price shows the coin price and shifts the dollar label to x 130.
			carNeedMoney_Money_UILabel.transform.parent.gameObject.SetActive(true);
			carNeedMoney_Money_UILabel.text = carInfos[nowCarIndex].money.ToString();
			carNeedMoney_Cash_UILabel.transform.parent.transform.localPosition = new Vector3(130f, 0f, 0f);
		}
		else
		{
			carNeedMoney_Money_UILabel.transform.parent.gameObject.SetActive(false);
			carNeedMoney_Cash_UILabel.transform.parent.transform.localPosition = new Vector3(0f, 0f, 0f);
		}
		//美金
		carNeedMoney_Cash_UILabel.text = carInfos[nowCarIndex].cash + " $"; 
	}
	
	//判断是否拥有
	private void IsOwn()
	{		
		// The element is turned into text and parsed, and only a value of 1 counts as owned.
		// int.Parse throws if the text is not a number. The lock button is hidden in both
		// branches.
		if(int.Parse(PlayerInformation.OwnPlanes[nowCarIndex].ToString()) == 1)
		{
			buyCarButton.SetActive(false);
			chooseCarButton.SetActive(true);
			lockButton.SetActive(false);
		}
		else
		{
			buyCarButton.SetActive(true);
			chooseCarButton.SetActive(false);
			lockButton.SetActive(false);
		}
	}
	
	//买飞机
	public void BuyCarByMoney()
	{
		// The check uses >=, so exactly enough money succeeds. For example, 500 money buys a 500
		// price and leaves 0.
		if(IsEnoughMoney(carInfos[nowCarIndex].money))
		{
			BuyCarSucceedByMoney();
		}
		else
		{
			AudioSource.PlayClipAtPoint(notEnoughMoneySound,Vector3.zero);
			BuyCarFailure();
		}
	}
	
	/// <summary>
	/// Only indices 1 to 6 start a store purchase, mapped to plane2 to plane7. Index 0 or any other
	/// value does nothing. Ownership is granted later in onPurchased, not here.
	/// </summary>
	public void BuyCarByDollar()
	{
		Debug.Log(nowCarIndex);
		if(nowCarIndex == 1)
		{
			BuyPlane2();
		}
		if(nowCarIndex == 2)
		{
			BuyPlane3();
		}
		if(nowCarIndex == 3)
		{
			BuyPlane4();
		}
		if(nowCarIndex == 4)
		{
			BuyPlane5();
		}
		if(nowCarIndex == 5)
		{
			BuyPlane6();
		}
		if(nowCarIndex == 6)
		{
			BuyPlane7();
		}
	}
	
	private bool IsEnoughMoney(int needMoney)
	{
		if(PlayerInformation.Money >= needMoney)
		{
			return true;
		}
		return false;
	}
	
	private void BuyCarFailure()
	{
		
	}
	
	private void BuyCarSucceedByMoney()
	{		
		// The price is deducted before BuyCar records ownership, and the money UI is then
		// refreshed with the new total.
		PlayerInformation.Money -= carInfos[nowCarIndex].money;
		
		PlayerInformation.BuyCar(nowCarIndex);
		
		moneyUI.SetMoneyUI(PlayerInformation.Money);
		
		IsOwn();
		BuyCarAnimation();
	}
	
	private void BuyCarAnimation()
	{
		AudioSource.PlayClipAtPoint(gotNewCarSound,Vector3.zero);
		//变色
		TweenRotation tweenRotation = carInfos[nowCarIndex].GetComponent<TweenRotation>();
		tweenRotation.ResetToBeginning();
		tweenRotation.Play();
	}
	
	private void BuyCarSucceedByDollar()
	{
		// No money is deducted because payment went through the store.
		PlayerInformation.BuyCar(nowCarIndex);
		
		IsOwn();
		BuyCarAnimation();
	}
	
	public void ChooseCar()
	{
		// Saves the selected index together with the colour currently set on that vehicle's
		// CarChangeColor component.
		PlayerInformation.ChooseCar(nowCarIndex, carInfos[nowCarIndex].GetComponent<CarChangeColor>().usingColor);
	}
	
	private void PlayPlaneAnimation(int index)
	{
		carInfos[index].SetActive(true);
	}
	
	private void StopPlaneAnimation(int index)
	{
		carInfos[index].SetActive(false);
	}

	//检查广告
	private void CheckAD()
	{
		// Runs once a second while the menu is open, so the ad and no-ad groups follow
		// availability as it changes.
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

	//看视屏
	public void WatchVideo()
	{
		// Unity ads are tried first. The Google path runs only when no Unity ad is available, and
		// nothing happens when neither is.
		if(ad.HasUnityAD())
		{
			ad.WatchVideo(1,WatchVideoFinished_UnityAD);
		}
		else if(ad.HasGoogleAD())
		{
			ad.WatchVideo(2,WatchVideoFinished_GoogleAD);
		} 
	}

	//看视屏结束
	public void WatchVideoFinished_UnityAD()
	{
		// Hiding waterVideo removes the offer until the next OpenMenu runs Reset again.
		PlayerInformation.Money += 1000;
		waterVideo.SetActive(false);
		moneyUI.SetMoneyUI_Animation(1000);
	}

	//看视屏结束
	public void WatchVideoFinished_GoogleAD()
	{
		PlayerInformation.Money += 150;
		waterVideo.SetActive(false);
		moneyUI.SetMoneyUI_Animation(150);
	}
	
	private void Reset()
	{
		if(ad.HasUnityAD() || ad.HasGoogleAD())
		{
			waterVideo.SetActive(true);
		}
		else
		{
			waterVideo.SetActive(false);
		}
		
		if(ad.HasUnityAD())
		{
			// Follows the same Unity-first order as WatchVideo, so the label matches the reward
			// paid: 1000 for Unity and 150 otherwise. Any language other than English gets the
			// Chinese text.
			if(Localization.language == "English")
				watchVideoMoney_UILabel.text = "+1000 Coins";
			else
				watchVideoMoney_UILabel.text = "+1000金币";
		}
		else
		{
			if(Localization.language == "English")
				watchVideoMoney_UILabel.text = "+150 Coins";
			else
				watchVideoMoney_UILabel.text = "+150金币";
		}
	}
	
	void Start(){
		// When the load returns null, the menu disables itself and no billing handlers are
		// registered or initialised.
		if(Resources.Load("unibillInventory.json") == null){
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}
		
        Unibiller.onBillerReady += onBillerReady;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        Unibiller.onPurchaseCancelled += onCancelled;
        Unibiller.onPurchaseFailed += onFailed;
        Unibiller.onPurchaseCompleteEvent += onPurchased;
        Unibiller.onPurchaseDeferred += onDeferred;
		// The download events only log.
		Unibiller.onDownloadProgressedEvent += (PurchasableItem item, int progress)=>{
			Debug.Log(item.name + " " + progress);
		};
		
		Unibiller.onDownloadFailedEvent += (PurchasableItem arg1, string arg2) => {
			Debug.LogError(arg2);
		};
		
		Unibiller.onDownloadCompletedEventString += (PurchasableItem obj, string dir) => {
			Debug.Log("Completed download: " + obj.name);
		};
		
		// All handlers are subscribed before Initialise, so they are in place when it reports
		// back.
		Unibiller.Initialise();
	}
	
    void onBillerReady(UnibillState state)
    {		
        Debug.Log("onBillerReady:" + state);
    }

    void onTransactionsRestored(bool success){
        Debug.Log("Transactions restored.");
    }
	
    private void onPurchased(PurchaseEvent e)
    {
        Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
        Debug.Log ("Receipt: " + e.Receipt);
		
		// Each of the six product ids grants the vehicle at nowCarIndex, not the one named by the
		// id. The selection must therefore stay unchanged between starting and finishing a
		// purchase.
		if(e.PurchasedItem.Id == "planesbattle.plane2")
		{
			BuyCarSucceedByDollar();
		}
		
		if(e.PurchasedItem.Id == "planesbattle.plane3")
		{
			BuyCarSucceedByDollar();
		}
		
		if(e.PurchasedItem.Id == "planesbattle.plane4")
		{
			BuyCarSucceedByDollar();
		}
		
		if(e.PurchasedItem.Id == "planesbattle.plane5")
		{
			BuyCarSucceedByDollar();
		}
		
		if(e.PurchasedItem.Id == "planesbattle.plane6")
		{
			BuyCarSucceedByDollar();
		}
		
		if(e.PurchasedItem.Id == "planesbattle.plane7")
		{
			BuyCarSucceedByDollar();
		}
		
        Debug.Log(string.Format ("{0} has now been purchased {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount (e.PurchasedItem)));
    }

    private void onCancelled(PurchasableItem item)
    {
        Debug.Log ("Purchase cancelled: " + item.Id);
    }

    private void onDeferred(PurchasableItem item)
    {
        Debug.Log ("Purchase deferred blud: " + item.Id);
    }

    private void onFailed(PurchasableItem item)
    {
        Debug.Log ("Purchase failed: " + item.Id);
    }

	public void BuyPlane2()
	{
		Unibiller.initiatePurchase("planesbattle.plane2");
	}

	public void BuyPlane3()
	{
		Unibiller.initiatePurchase("planesbattle.plane3");
	}

	public void BuyPlane4()
	{
		Unibiller.initiatePurchase("planesbattle.plane4");
	}

	public void BuyPlane5()
	{
		Unibiller.initiatePurchase("planesbattle.plane5");
	}

	public void BuyPlane6()
	{
		Unibiller.initiatePurchase("planesbattle.plane6");
	}

	public void BuyPlane7()
	{
		Unibiller.initiatePurchase("planesbattle.plane7");
	}
}
