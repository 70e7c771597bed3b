/*
 * Returns the store page link for rating: an App Store link on the iPhone player, and an Android
 * market link otherwise.
 */
using UnityEngine;

public class RateURL : MonoBehaviour
{
	private static string rateURL_Android;
	private static string rateURL_ios;

	public static string GetRateURL()
	{
		if ( Application.platform == RuntimePlatform.IPhonePlayer ) //ios
		{
			return "itms-apps://itunes.apple.com/app/id0000000000";
		}
		return "market://details?id=com.example.planesbattle";
	}
}
