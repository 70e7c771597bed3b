using UnityEngine;

public class CountryAndFlag : MonoBehaviour 
{
	[SerializeField]
	private UILabel countryName_UILabel;
	[SerializeField]
	private UISprite flag_UISprite;
	[SerializeField]
	private UILocalize localize;
	
	public void SetCountryAndFlag(string counrtyName)
	{
		flag_UISprite.spriteName = counrtyName;
		localize.key = counrtyName;
		localize.enabled = false;
		localize.enabled = true;
	}
}
