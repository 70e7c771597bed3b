/*
 * Shows a country's flag sprite and localised name, using the same string as the sprite name and
 * the localisation key. Toggling UILocalize off and on makes it apply the new key.
 */
using UnityEngine;

public class CountryAndFlag : MonoBehaviour 
{
	[SerializeField]
	private UILabel countryName_UILabel;
	[SerializeField]
	private UISprite flag_UISprite;
	[SerializeField]
	private UILocalize localize;
	
	public void SetCountryAndFlag(string countryName)
	{
		flag_UISprite.spriteName = countryName;
		localize.key = countryName;
		localize.enabled = false;
		localize.enabled = true;
	}
}
