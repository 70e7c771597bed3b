/*
 * Prepares saved data and options at startup and applies the stored music, shadow and resolution
 * settings through the options menu.
 */
using UnityEngine;

public class GameInitialize : MonoBehaviour {
	[SerializeField]
	private GameOptionsMenu gameOptionsMenu;
	[SerializeField]
	private FreeGiftTimer freeGiftTimer;

	[SerializeField]
	private GameObject gameLogic;

	private void Awake()
	{
        // When no network ID is stored, a new one is requested from the GameNetwork object.
        if (PlayerInformation.GetPlayerNetworkID() == string.Empty)
        {
            GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>().StartCoroutine("GetNewID");
        }
        

        ScreenResolution.CalculateScreenResolutionRate();
		// Data and options load here, before the BGM and shadow checks below read them.
		PlayerInformation.LoadGameDatas();
		GameOptions.Initialize();

		//BGM
		if(GameOptions.BGM == 0)
			gameOptionsMenu.CloseBGM();
		else
			gameOptionsMenu.OpenBGM();

		//陰影
		if(GameOptions.Shadow == 0)
			gameOptionsMenu.CloseShadows();
		else
			gameOptionsMenu.OpenCloseFitShadows();
		
		//解析度
		GameResolutionSetting.SetGameResolution();
	}

	private void OpenGameLogic()
	{
		gameLogic.SetActive(true);
	}
}
