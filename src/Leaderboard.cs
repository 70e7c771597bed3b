/*
 * Shows a leaderboard panel. Opening puts the row anchor and panel clip offset back at their first
 * values, then asks the tagged GameNetwork object for today's or the all-time top list by
 * leaderboardNum. GetPlayerInfoFromNetworkSucceed takes a reply of '/'-separated rows with
 * '|'-separated fields, builds one row object per entry 64 units apart and fills a separate own
 * entry with the player's rank. A successful load starts a 30-second cooldown; during it,
 * reopening skips the fetch and closing keeps the rows.
 */
using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    [SerializeField]
    int leaderboardNum;

	[SerializeField]
	GameObject leaderboardPlayerInfo_Prefab;

	[SerializeField]
	Transform instantiatePoint;

	[SerializeField]
	GameOverLeaderboardPlayerInfo myLeaderboardPlayerInfo;

	[SerializeField]
	GameObject bgs;

	[SerializeField]
	UIPanel uiPanel;

	[SerializeField]
	UILabel connecting_UILabel;

	Vector3 instantiatePoint_OriginLocalPosition;
	Vector2 uiPanel_Offset;

    /// <summary>
    /// Guards the one-time capture of the starting row anchor position and panel clip offset.
    /// </summary>
    bool wasInitialized;

    /// <summary>
    /// Rank text for the player's own entry; it stays "--" unless the player's id is found among
    /// the rows.
    /// </summary>
    string playerNum;

    /// <summary>
    /// False for 30 seconds after a successful load; while false, opening skips the fetch and
    /// closing keeps the rows.
    /// </summary>
    bool canUpdate = true;

    /// <summary>
    /// Initialized runs before activation, so the list is reset to the top and the fetch started
    /// before the panel shows.
    /// </summary>
    public void Open()
	{
		Initialized();
		gameObject.SetActive(true);
	}

	public void Close()
	{
        // Rows and the own entry are cleared only once the cooldown has passed, so a reopen inside
        // it shows the same list.
        if (canUpdate)
        {
            ClearPlayerInfos();
            myLeaderboardPlayerInfo.Reset();
        }
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The first call records the start positions; every call then puts the list back at the top by
	/// restoring them.
	/// </summary>
	void Initialized()
	{
		if(wasInitialized == false)
		{
			wasInitialized = true;
			
			instantiatePoint_OriginLocalPosition = instantiatePoint.localPosition;
			uiPanel_Offset = uiPanel.clipOffset;
		}

        instantiatePoint.localPosition = instantiatePoint_OriginLocalPosition;
		uiPanel.clipOffset = uiPanel_Offset;

        if (canUpdate)
        {
            //从服务器上获取排行数据
            GetPlayerInfoFromNetwork();
        }
	}
	
    /// <summary>
    /// Get排行数据，同时发送自己填写的数据，返回值为包括自己在内的带有顺序排列的100个玩家数据
    /// </summary>
    void GetPlayerInfoFromNetwork()
	{
		// The network component is looked up by tag on every fetch; leaderboardNum 0 asks for
		// today's list, 1 for the all-time list, and other values fetch nothing.
		GameNetwork gameNetwork = GameObject.FindWithTag("GameNetwork").GetComponent<GameNetwork>();

        switch (leaderboardNum)
        {
            case 0:
                gameNetwork.StartCoroutine(gameNetwork.GetTodayBest100(this));
                break;

            case 1:
                gameNetwork.StartCoroutine(gameNetwork.GetAllBest100(this));
                break;

            default:
                break;
        }
	}
	/// <summary>
	/// Starts the cooldown, rebuilds the rows, then fills the own entry with the rank found during
	/// the build and the local player's stored details, using today's best score for board 0 and
	/// the all-time best for board 1.
	/// </summary>
	public void GetPlayerInfoFromNetworkSucceed(string receiveString)
	{
		string[] playerInfos = receiveString.Split("/"[0]);

            canUpdate = false;
            // Cancelling first restarts the 30-second countdown instead of leaving an earlier
            // timer running.
            CancelInvoke("Wait");
            Invoke("Wait", 30f);

            
            // Rows kept from a load inside the cooldown are replaced, not built over.
            ClearPlayerInfos();
            // Destroy takes effect at the end of the frame, so old and new rows sit together under
            // instantiatePoint until then.
            InstantiatePlayerInfos(playerInfos);
            
            switch (leaderboardNum)
            {
                case 0:
                    myLeaderboardPlayerInfo.Initialized(playerNum,
                                                        PlayerInformation.MyName,
                                                        PlayerInformation.MyCountry,
                                                        PlayerInformation.MyStars,
                                                        PlayerInformation.TodayBestScore,
                                                        PlayerInformation.UsingCarIndex, true);
                    break;

                case 1:
                    myLeaderboardPlayerInfo.Initialized(playerNum,
                                                        PlayerInformation.MyName,
                                                        PlayerInformation.MyCountry,
                                                        PlayerInformation.MyStars,
                                                        PlayerInformation.TheBestScore,
                                                        PlayerInformation.UsingCarIndex, true);
                    break;

                default:
                    break;
            }
	}

	/// <summary>
	/// Nothing changes on failure; canUpdate keeps its value, so the next Open fetches again if no
	/// cooldown is running.
	/// </summary>
	public void GetPlayerInfoFromNetworkFailed()
	{
	}

	public void InstantiatePlayerInfos(string[] playerInfos)
	{
		playerNum = "--";

		// The loop stops one short of the end, so the piece after the last '/' is never built:
		// "a/b/" gives three pieces and two rows.
		for(int i = 0; i < playerInfos.Length - 1; i++)
		{
			// Field 0 is compared with the local network id, 1 and 3 are passed as text, and 2, 4
			// and 5 are parsed as integers, so a non-numeric value there makes int.Parse throw.
			string[] playerInfo = playerInfos[i].Split("|"[0]);
			GameObject tmpPlayer_GO = Instantiate(leaderboardPlayerInfo_Prefab);
			tmpPlayer_GO.transform.parent = instantiatePoint;
			// Rows stack downward 64 units apart with rank i + 1: the fourth row, i = 3, sits at
			// -192 and shows rank 4.
			tmpPlayer_GO.transform.localPosition = new Vector3(0, i * -64  , 0);
			tmpPlayer_GO.transform.localScale = new Vector3(1.18152f, 1.18152f, 1.18152f);

			// The matching row gets true as its last argument and its rank is kept for the own
			// entry; both board cases pass the same arguments.
			if(PlayerInformation.GetPlayerNetworkID() == playerInfo[0])
            {
                switch (leaderboardNum)
                {
                    case 0:
                        tmpPlayer_GO.GetComponent<GameOverLeaderboardPlayerInfo>().Initialized((i + 1).ToString(),
                                                                                               playerInfo[1],
                                                                                               playerInfo[3],
                                                                                               int.Parse(playerInfo[2]),
                                                                                               int.Parse(playerInfo[4]),
                                                                                               int.Parse(playerInfo[5]), true);
                        break;

                    case 1:
                        tmpPlayer_GO.GetComponent<GameOverLeaderboardPlayerInfo>().Initialized((i + 1).ToString(),
                                                                                               playerInfo[1],
                                                                                               playerInfo[3],
                                                                                               int.Parse(playerInfo[2]),
                                                                                               int.Parse(playerInfo[4]),
                                                                                               int.Parse(playerInfo[5]), true);
                        break;

                    default:
                        break;
                }


                playerNum = (i + 1).ToString();
			}
			else
            {
                switch (leaderboardNum)
                {
                    case 0:
                        tmpPlayer_GO.GetComponent<GameOverLeaderboardPlayerInfo>().Initialized((i + 1).ToString(),
                                                                                               playerInfo[1],
                                                                                               playerInfo[3],
                                                                                               int.Parse(playerInfo[2]),
                                                                                               int.Parse(playerInfo[4]),
                                                                                               int.Parse(playerInfo[5]), false);
                        break;

                    case 1:
                        tmpPlayer_GO.GetComponent<GameOverLeaderboardPlayerInfo>().Initialized((i + 1).ToString(),
                                                                                               playerInfo[1],
                                                                                               playerInfo[3],
                                                                                               int.Parse(playerInfo[2]),
                                                                                               int.Parse(playerInfo[4]),
                                                                                               int.Parse(playerInfo[5]), false);
                        break;

                    default:
                        break;
                }
			}
		}
	}

	public void ClearPlayerInfos()
	{
		// Destroys every row object under instantiatePoint, last child first.
		for(int i = instantiatePoint.childCount - 1; i >= 0 ; i--)
		{
			Destroy(instantiatePoint.GetChild(i).gameObject);
		}
	}

    /// <summary>
    /// Invoked by name 30 seconds after a load to end the cooldown.
    /// </summary>
    void Wait()
    {
        canUpdate = true;
    }
}
