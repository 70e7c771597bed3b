/*
 * Sends form POSTs to one server endpoint. Each request carries a hash field and a method field,
 * and the caller gets the result through a callback or a leaderboard object. Each coroutine yields
 * on its WWW request and then passes the reply text, or a failure, back to the caller. The
 * leaderboard requests get a network ID first when none is stored, using GetNewID, and send the
 * player's name, level, country, score and plane index. GetRandomPlayers instead polls its request
 * with a time limit, so the game start cannot wait on it forever.
 */
using UnityEngine;
using System.Collections;

public class GameNetwork : MonoBehaviour {
   [SerializeField] private FreeGiftTimer freeGiftTimer;

   private string receiveUpdatePlayerThingsURL = "http://server3.example/planesbattle.php";
   
   private string hash = "hashcode";
   
   /// <summary>
   /// Stores the reply as the player's network ID only on success; after an error the ID stays
   /// empty, which the callers then check.
   /// </summary>
   public IEnumerator GetNewID() {
		WWWForm form = new WWWForm();
		
		form.AddField("hash", hash);
		
		form.AddField("method", "GetNewID");

		WWW w = new WWW(receiveUpdatePlayerThingsURL, form);

		yield return w;
		
		if (w.error != null) {
		} else {
			PlayerInformation.SetPlayerNetworkID(w.text);
		}
   }

   public IEnumerator GetNetworkTime(System.Action<string> action) {
      WWWForm form = new WWWForm();
		
      form.AddField("hash", hash);
		
      form.AddField("method", "GetTime");

      WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
		
		yield return w;

		if (w.error != null) {
			action(string.Empty);
		} else {
			action(w.text);
		}
   }

	/// <summary>
	/// Works only after FreeGiftTimer has network time, because the date is synced before the daily
	/// score is sent. Every path ends with exactly one call to GetPlayerInfoFromNetworkSucceed or
	/// GetPlayerInfoFromNetworkFailed.
	/// </summary>
	public IEnumerator GetTodayBest100(Leaderboard leaderboard) {
		bool succeed = false;
		string receiveString = string.Empty;

		if (freeGiftTimer.getNetworkTimeCompleted) {
			PlayerInformation.SetTodayDateTime(freeGiftTimer.lastGotDateTime);
			
			if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
				// Yielding on the started coroutine waits until GetNewID finishes, so the check
				// below sees its result.
				yield return StartCoroutine("GetNewID");
				
				if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
					succeed = false;
					leaderboard.GetPlayerInfoFromNetworkFailed();
					
					yield break;
				}
				else {
					succeed = true;
				}
			}
   
			WWWForm form = new WWWForm();
   
			form.AddField("hash", hash);
   
			form.AddField("method", "GetTodayBest100");

			form.AddField("id", PlayerInformation.GetPlayerNetworkID());
         
			form.AddField("name", PlayerInformation.MyName);
			
			form.AddField("level", PlayerInformation.MyStars);
   
			form.AddField("country", PlayerInformation.MyCountry);
   
			form.AddField("score", PlayerInformation.TodayBestScore);
         
			form.AddField("plane", PlayerInformation.UsingCarIndex);
         
			WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
         
			yield return w;
         
			if (w.error != null) {
				succeed = false;
			} else {
				receiveString = w.text;
				succeed = true;
			}
		} else {
			succeed = false;
		}

		if (succeed) {
			leaderboard.GetPlayerInfoFromNetworkSucceed(receiveString);
		} else {
			leaderboard.GetPlayerInfoFromNetworkFailed();
		}
	}

   public IEnumerator GetAllBest100(Leaderboard leaderboard) {
      bool succeed = false;
      string receiveString = string.Empty;

      if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
         yield return StartCoroutine("GetNewID");

         if (PlayerInformation.GetPlayerNetworkID() == string.Empty) {
            succeed = false;
            leaderboard.GetPlayerInfoFromNetworkFailed();
           
            yield break;
         } else {
            succeed = true;
         }
      }

      WWWForm form = new WWWForm();

      form.AddField("hash", hash);

      form.AddField("method", "GetAllBest100");

		form.AddField("id", PlayerInformation.GetPlayerNetworkID());
      
		form.AddField("name", PlayerInformation.MyName);
		
		form.AddField("level", PlayerInformation.MyStars);

      form.AddField("country", PlayerInformation.MyCountry);

      form.AddField("score", PlayerInformation.TheBestScore);
      
		form.AddField("plane", PlayerInformation.UsingCarIndex);
      
		WWW w = new WWW(receiveUpdatePlayerThingsURL, form);
      
		yield return w;
      
		if (w.error != null) {
			succeed = false;
      } else {
			receiveString = w.text;
			succeed = true;
      }

		if (succeed) {
			leaderboard.GetPlayerInfoFromNetworkSucceed(receiveString);
		} else {
			leaderboard.GetPlayerInfoFromNetworkFailed();
		}
   }

   /// <summary>
   /// Polls every 0.1 s of scaled time for at most 3 s, about 30 waits. The callback always runs
   /// once: it gets the reply text on success, and an empty string on an error or when the request
   /// has not finished in time.
   /// </summary>
   public IEnumerator GetRandomPlayers(System.Action<string> action) {
      bool isDone = false;
      float time = 0;
      WWWForm form = new WWWForm();

      form.AddField("hash", hash);
		
      form.AddField("method", "GetRandomName");
      
      WWW w = new WWW(receiveUpdatePlayerThingsURL, form);

      while (!isDone) {
			if (time < 3f) {
            if (w.isDone) {
               isDone = true;
            } else {
               time += 0.1f;
               yield return new WaitForSeconds(0.1f);
            }
			} else {
				isDone = true;
			}
      }

      if (w.error != null) {
			action(string.Empty);
      } else {
			if (w.isDone) {
				action(w.text);
			}
			else {
				action(string.Empty);
			}
      }
   }

   /// <summary>
   /// Only success is reported; after an error the real-time leaderboard is not called at all.
   /// </summary>
   public IEnumerator GetTodayBest1(RealTimeLeaderboard realTimeLeaderboard) {
      bool succeed = false;
      string receiveString = string.Empty;

      WWWForm form = new WWWForm();

      form.AddField("hash", hash);

      form.AddField("method", "GetTodayBest1");

      WWW w = new WWW(receiveUpdatePlayerThingsURL, form);

      yield return w;

      if (w.error != null) {
         succeed = false;
		} else {
			receiveString = w.text;
			succeed = true;
		}
      
		if (succeed) {
			realTimeLeaderboard.GetTodayBestFromNetworkSucceed(receiveString);
		}
   }
}
