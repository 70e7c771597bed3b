/*
 * Sets the localisation language from the device language on first launch only: Chinese for any
 * Chinese variant and English otherwise. A stored flag keeps later launches from overriding the
 * current language.
 */
using UnityEngine;

public class ChooseSystemLanguage : MonoBehaviour
{
	//============================生命时期
	//Awake
	private void Awake()
	{
		SetLanguage();
	}
	
	//============================选择语言
	//设置显示语言
	private void SetLanguage()
	{
		if(PlayerPrefs.GetInt("SetLanguageOnce", 0) == 0)
		{
			switch(Application.systemLanguage)
			{
				case SystemLanguage.Chinese:
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.ChineseTraditional:
					Localization.language = "简体中文";
					PlayerPrefs.SetInt("SetLanguageOnce", 1);
					return;
				default:
					Localization.language = "English";
					PlayerPrefs.SetInt("SetLanguageOnce", 1);
					return;
			}
		}
	}
}
