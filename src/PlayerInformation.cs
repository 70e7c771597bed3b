/*
 * Keeps the player's saved progress and settings in PlayerPrefs behind static properties. Money,
 * car choice, owned cars and the score and kill counters are written with
 * DataEncryption.Encryption under a key matching the pref name, then read back with
 * DataEncryption.Decode and int.Parse. Name, country, averages, flags and play count are stored as
 * plain strings, floats or ints. Every property setter calls PlayerPrefs.Save at once.
 * LoadGameDatas fills the other statics once per run, and SetTodayDateTime clears TodayBestScore
 * when the day changes.
 */
using UnityEngine;

public class PlayerInformation : MonoBehaviour 
{
	/// <summary>
	/// Cache for the network id; an empty value makes GetPlayerNetworkID reload it from prefs.
	/// </summary>
	private static string playerNetworkID = string.Empty;
	public static int Money { get {
			string moneyStr = DataEncryption.Decode(PlayerPrefs.GetString("Money", string.Empty)
			                                        , "Money");
			// When Decode yields empty, the getter stores an encrypted 0 through its own setter
			// before returning 0, so the key exists afterwards. Other non-numeric text makes
			// int.Parse throw a FormatException.
			if(moneyStr == string.Empty)
				return Money = 0;

			return int.Parse(moneyStr);
		} set {
			PlayerPrefs.SetString("Money", DataEncryption.Encryption(value, "Money"));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// 60 * 60 * 3 = 10800 seconds, which is three hours.
	/// </summary>
	public static int nextFreeGiftNeedSecond = 60 * 60 * 3;

	public static string OwnPlanes { get {
			string ownPlanesStr = DataEncryption.Decode(PlayerPrefs.GetString("OwnPlanes", string.Empty)
			                                            , "OwnPlanes");
			// A missing value becomes a 7-character string, a 1 followed by six 0s, and is saved
			// at once.
			if(ownPlanesStr == string.Empty){
				ownPlanesStr = "1000000";
				OwnPlanes = ownPlanesStr;
				return ownPlanesStr;
			}
			else if(ownPlanesStr.Length < 7){
				int lackCount = 7 - ownPlanesStr.Length;
				string addStr = string.Empty;
				for(int index = 0; index < lackCount; index++){
					addStr += "0";
				}
				ownPlanesStr += addStr;
				OwnPlanes = ownPlanesStr;
				return ownPlanesStr;
			}
			return ownPlanesStr;
		}
		set {	
			PlayerPrefs.SetString("OwnPlanes", DataEncryption.Encryption(value, "OwnPlanes"));
			PlayerPrefs.Save();
		}
	}

	public static int UsingCarIndex { get { 
			// This index selects the prefab in PlayerCreater.InstantiateCar.
			string usingCarIndexStr = DataEncryption.Decode(PlayerPrefs.GetString("UsingCarIndex", "0")
			                                           		, "UsingCarIndex");
			if(usingCarIndexStr == string.Empty)
				return UsingCarIndex = 0;

			return int.Parse(usingCarIndexStr);
		} set {
			PlayerPrefs.SetString("UsingCarIndex", DataEncryption.Encryption(value, "UsingCarIndex"));
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Persisted only through ChooseCar and restored by LoadGameDatas; assigning the field directly
	/// saves nothing.
	/// </summary>
	public static CarColor usingCarColor;
	
	public static int TheBestScore { get {
			string theBestScoreStr = DataEncryption.Decode(PlayerPrefs.GetString("TheBestScore", "0")
			                                              , "TheBestScore");
			if(theBestScoreStr == string.Empty)
				return TheBestScore = 0;

			return int.Parse(theBestScoreStr);
		} set {
			PlayerPrefs.SetString("TheBestScore", DataEncryption.Encryption(value, "TheBestScore"));
			PlayerPrefs.Save();
		}
	}
	
	public static string MyName {
		get { return PlayerPrefs.GetString("MyName", string.Empty); }
		set {
			PlayerPrefs.SetString("MyName", value);
			PlayerPrefs.Save();
		}
	}

	public static string MyCountry {
		get { return PlayerPrefs.GetString("MyCountry", "United_States_of_America"); }
		set
		{
			PlayerPrefs.SetString("MyCountry", value);
			PlayerPrefs.Save();
		}
	}

	public static int TodayBestScore { get {
			string todayBestScoreStr = DataEncryption.Decode(PlayerPrefs.GetString("TodayBestScore", "0")
			                                              , "TodayBestScore");
			if(todayBestScoreStr == string.Empty)
				return TodayBestScore = 0;
			
			return int.Parse(todayBestScoreStr);
		} set {
			PlayerPrefs.SetString("TodayBestScore", DataEncryption.Encryption(value, "TodayBestScore"));
			PlayerPrefs.Save();
		}
	}
	
	public static int MyStars {
		get {
			string myStarsStr = DataEncryption.Decode(PlayerPrefs.GetString("MyStars", string.Empty)
			                                          , "MyStars");
			if(myStarsStr == string.Empty)
				return MyStars = 0;

			return int.Parse(myStarsStr);
		} 
		set {
			PlayerPrefs.SetString("MyStars", DataEncryption.Encryption(value, "MyStars"));
			PlayerPrefs.Save();
		}
	}

	public static int SurviveQuantity { get {
			string surviveQuantityStr = DataEncryption.Decode(PlayerPrefs.GetString("SurviveQuantity", "0")
			                                                  , "SurviveQuantity");
			if(surviveQuantityStr == string.Empty)
				return SurviveQuantity = 0;
			
			return int.Parse(surviveQuantityStr);
		} set {
			PlayerPrefs.SetString("SurviveQuantity", DataEncryption.Encryption(value, "SurviveQuantity"));
			PlayerPrefs.Save();
		}
	}

	public static int TheBestKillsARound { get { 
			string theBestKillsARoundStr = DataEncryption.Decode(PlayerPrefs.GetString("TheBestKillsARound", "0")
			                                                     , "TheBestKillsARound");
			if(theBestKillsARoundStr == string.Empty)
				return TheBestKillsARound = 0;

			return int.Parse(theBestKillsARoundStr);
		} set {
			PlayerPrefs.SetString("TheBestKillsARound", DataEncryption.Encryption(value, "TheBestKillsARound"));
			PlayerPrefs.Save();
		}
	}

	public static int TotalKillsCount { get { 
			string totalKillsCountStr = DataEncryption.Decode(PlayerPrefs.GetString("TotalKillsCount", "0")
			                                                  , "TotalKillsCount");
			if(totalKillsCountStr == string.Empty)
				return TotalKillsCount = 0;
			
			return int.Parse(totalKillsCountStr);
		} set {
			PlayerPrefs.SetString("TotalKillsCount", DataEncryption.Encryption(value, "TotalKillsCount"));
			PlayerPrefs.Save();
		}
	}

	public static float AverageKills {
		get {
			return PlayerPrefs.GetFloat("AverageKills", 0.0f);
		} set {
			PlayerPrefs.SetFloat("AverageKills", value);
			PlayerPrefs.Save();
		}
	}

	public static float AverageComboKills {
		get {
			return PlayerPrefs.GetFloat("AverageComboKills", 0.0f);
		} set {
			PlayerPrefs.SetFloat("AverageComboKills", value);
			PlayerPrefs.Save();
		}
	}

	public static float AverageComboHits {
		get {
			return PlayerPrefs.GetFloat("AverageComboHits", 0.0f);
		} set {
			PlayerPrefs.SetFloat("AverageComboHits", value);
			PlayerPrefs.Save();
		}
	}

	public static float AverageScore {
		get {
			return PlayerPrefs.GetFloat("AverageScore", 0.0f);
		} set {
			PlayerPrefs.SetFloat("AverageScore", value);
			PlayerPrefs.Save();
		}
	}
	
	public static bool IsShared { get {
			// Any stored value other than 0 reads as true.
			int sharedBool = PlayerPrefs.GetInt("shared", 0);
			if(sharedBool == 0) return false;
			else return true;
		} set {
			PlayerPrefs.SetInt("shared", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static bool IsRated { get {
			int ratedBool = PlayerPrefs.GetInt("rated", 0);
			if(ratedBool == 0) return false;
			else return true;
		} 
		set {
			PlayerPrefs.SetInt("rated", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static int PlayCount { 
		get {
			return PlayerPrefs.GetInt("PlayCount", 0);
		}
		set {
			PlayerPrefs.SetInt("PlayCount", value);
			PlayerPrefs.Save();
		}
	}
		
	/// <summary>
	/// Saves the index through the encrypted property and the colour as its enum integer under
	/// UsingCarColor.
	/// </summary>
	public static void ChooseCar(int _usingCarIndex, CarColor _usingCarColor)
	{
		UsingCarIndex = _usingCarIndex;
		usingCarColor = _usingCarColor;
		PlayerPrefs.SetInt("UsingCarColor", (int)usingCarColor);
		PlayerPrefs.Save();
	}

	public static void BuyCar(int carIndex){
		// Reads the padded OwnPlanes string, has FormatConvetor.ReplaceIndex put 1 at carIndex,
		// and writes the result back encrypted.
		OwnPlanes = FormatConvetor.ReplaceIndex(OwnPlanes, carIndex, "1");
	}
	
	public static string theLastGotFreeGiftDateTime;
	public static void SetFreeGiftTime(string newStringDateTime)
	{
		theLastGotFreeGiftDateTime = newStringDateTime;
		PlayerPrefs.SetString("TheLastGotFreeGiftDateTime", theLastGotFreeGiftDateTime);
		PlayerPrefs.Save();
	}

	private static bool wasLoadedDatas = false;
	/// <summary>
	/// wasLoadedDatas ensures only the first call in a run reads prefs, so later calls keep any
	/// in-memory changes. Run it before reading usingCarColor, theLastGotFreeGiftDateTime or
	/// wasTutorialFinished, which otherwise hold their initial values.
	/// </summary>
	public static void LoadGameDatas ()
	{
		if(!wasLoadedDatas)
		{
			wasLoadedDatas = true;
			nextFreeGiftNeedSecond = 60 * 60 * 3;
			usingCarColor = (CarColor)PlayerPrefs.GetInt("UsingCarColor", (int)CarColor.Normal);
			theLastGotFreeGiftDateTime = PlayerPrefs.GetString("TheLastGotFreeGiftDateTime", "01/01/2016 00:00:00");
			wasTutorialFinished = PlayerPrefs.GetInt("TutorialFinished", 0) == 0 ? false : true;
		}
	}
	
	public static bool wasTutorialFinished = false;
	public static void TutorialFinish()
	{
		wasTutorialFinished = true;
		PlayerPrefs.SetInt("TutorialFinished", 1);
		PlayerPrefs.Save();
	}

	public static void SetPlayerNetworkID(string id)
	{
		playerNetworkID = id;
		// An id containing a slash is kept out of the cache, yet the raw id is still written to
		// prefs. The next GetPlayerNetworkID that loads it clears the stored value.
		if(playerNetworkID.Contains("/"))
			playerNetworkID = string.Empty;
		PlayerPrefs.SetString("NetworkID", id);
		PlayerPrefs.Save();
	}

	public static string GetPlayerNetworkID()
	{
		if(playerNetworkID == string.Empty)
			playerNetworkID = PlayerPrefs.GetString("NetworkID", string.Empty);

		// An empty id or one with a slash is reset and an empty string is written back. The method
		// then returns empty and repeats that write on each call until a valid id is set.
		if(playerNetworkID == string.Empty ||
		   playerNetworkID.Contains("/"))
		{
			playerNetworkID = string.Empty;
			SetPlayerNetworkID(string.Empty);
		}
		
		return playerNetworkID;
	}

	public static void SetTodayDateTime(System.DateTime todayDateTime)
	{
		string lastDateTimeStr = PlayerPrefs.GetString("TodayDateTime", string.Empty);
		System.DateTime lastDateTime = new System.DateTime();

		// Keeps only the date part by formatting with ToShortDateString and parsing the text back
		// with TimeTools.StringToDateTime.
		todayDateTime = TimeTools.StringToDateTime(todayDateTime.ToShortDateString());

		// On the first call the baseline is what TimeTools.GetLastDay returns for Monday, stored
		// so that later calls compare against it.
		if(lastDateTimeStr == string.Empty){
			lastDateTime = TimeTools.GetLastDay(todayDateTime, System.DayOfWeek.Monday);
			PlayerPrefs.SetString("TodayDateTime", lastDateTime.ToString());
		}
		else{
			lastDateTime = TimeTools.StringToDateTime(lastDateTimeStr);
		}

		// TimeSpan.Days counts whole days, so two date-only values one day apart give 1 and the
		// same day gives 0. A baseline later than today gives a negative count and no reset.
		int dayDifferent = (todayDateTime - lastDateTime).Days;

		// A new day moves the baseline to today and clears TodayBestScore; the Save below persists
		// the baseline string.
		if(dayDifferent >= 1){
			PlayerPrefs.SetString("TodayDateTime", todayDateTime.ToString());
			TodayBestScore = 0;
		}
		PlayerPrefs.Save();
	}


}
