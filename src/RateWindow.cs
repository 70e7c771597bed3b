/*
 * Rating window: Rate opens the store page, grants 2000 money with an animation only the first
 * time (tracked by IsRated), then closes.
 */
using UnityEngine;

public class RateWindow : MonoBehaviour
{
	[SerializeField]
	private MoneyUI moneyUI;
	
	public void OpenMenu()
	{
		gameObject.SetActive( true );
	}
	
	public void CloseMenu()
	{
		gameObject.SetActive( false );
	}
	
	public void Rate()
	{
		Application.OpenURL( RateURL.GetRateURL() );
		if ( !PlayerInformation.IsRated ) 
		{
			PlayerInformation.IsRated = true;
			PlayerInformation.Money += 2000;
			moneyUI.SetMoneyUI_Animation( 2000 );
		}
		
		CloseMenu();
	}
}
