/*
 * Runs the in-match leaderboard. Initialized clears the rows, refreshes them once a second from
 * ScoresRankingSystem, and asks GameNetwork for today's best, which comes back through
 * GetTodayBestFromNetworkSucceed. Each refresh places the rows along a 90-unit track by score and
 * updates a separate row for the local player.
 */
using UnityEngine;

public class RealTimeLeaderboard : MonoBehaviour //即時排行
{
	[SerializeField]
	private UILabel todayBest1_UILabel;
	//---
	[SerializeField]
	private RealTimeLeaderboardUI[] realTimeLeaderboardUIs;
	[SerializeField]
	private RealTimeLeaderboardUI my_RealTimeLeaderboardUI; //我的得分
	
	public void Initialized()
	{
		// Reset cancels any running refresh first, so repeated Initialized calls do not stack
		// InvokeRepeating.
		Reset();
		InvokeRepeating( "UpdateLeaderBoard", 1, 1 );
		
		GameNetwork gameNetwork = GameObject.FindWithTag( "GameNetwork" ).GetComponent<GameNetwork>();
		StartCoroutine( gameNetwork.GetTodayBest1( this ) );
	}
	
	public void GetTodayBestFromNetworkSucceed( string playerInfos ) //今日排行成功
	{
		if ( playerInfos != string.Empty ) //如果有玩家訊息
		{
			// Field 1 is shown as the name and field 4 as the score. An empty reply or a score of
			// 0 shows ---.
			string[] values = playerInfos.Split( "|"[0] );
			if ( values[4] != "0" ) //如果分數不是0的話
			{
				todayBest1_UILabel.text = values[1] + " : " + values[4];
			}
			else 
			{
				todayBest1_UILabel.text = "---";
			}
		}
		else 
		{
			todayBest1_UILabel.text = "---";
		}
	}

	public void Reset()
	{
		CancelInvoke( "UpdateLeaderBoard" );
		for ( int i=0; i<realTimeLeaderboardUIs.Length; i++ )
		{
			realTimeLeaderboardUIs[i].Reset();
		}
	}

	//--------
	
	private void UpdateLeaderBoard()
	{
		//最大分數
		int topScore = ScoresRankingSystem.rankingInfos[0].score;
		//最小分數
		int minScore = ScoresRankingSystem.rankingInfos[4].score;
		//改變每單位分數的位置
		float posMultiplier = ( topScore != minScore ) ? 90f/(topScore-minScore) : 0f;
		//遍歷排行資料
		for ( int i=0; i<realTimeLeaderboardUIs.Length; i++ )
		{
			//如果是自己的id
			if ( ScoresRankingSystem.rankingInfos[i].id == PlayerManageSystem.myID ) 
			{
				// Rows are filled by index from rankingInfos, whose entries 0 and 4 serve as the
				// top and bottom scores, so the ranking needs at least five entries and one entry
				// per row.
				realTimeLeaderboardUIs[i].Highlight();
			}
			else 
			{
				realTimeLeaderboardUIs[i].Normal();
			}
			//設定排行的玩家ＵＩ
			realTimeLeaderboardUIs[i].SetUI( ScoresRankingSystem.rankingInfos[i].name, 
			                                ScoresRankingSystem.rankingInfos[i].score, 
			                                ScoresRankingSystem.rankingInfos[i].usingPlaneIndex );
			
			//設定單位的位置
			realTimeLeaderboardUIs[i].SetLocalPositionX( -( posMultiplier * ( ScoresRankingSystem.rankingInfos[i].score - minScore ) ) );
		}
		
		// GetPlayerInfo returns null for an unknown ID, so the local player must be in the roster
		// while the refresh runs.
		my_RealTimeLeaderboardUI.SetUI( PlayerInformation.MyName, 
		                               PlayerManageSystem.GetPlayerInfo( PlayerManageSystem.myID ).score,
		                               PlayerManageSystem.GetPlayerInfo( PlayerManageSystem.myID ).usingPlaneIndex );
		// With a top score of 500 and a bottom of 200, the multiplier is 0.3 per point. A score of
		// 350 sits at −45, the top at −90 and the bottom at 0. Equal top and bottom scores put
		// every row at 0.
		float x = -( posMultiplier * ( PlayerManageSystem.GetPlayerInfo( PlayerManageSystem.myID ).score - minScore ) );
		// The local score may lie outside the five shown, so its row is clamped to −90…0.
		x = ( x > 0 )? 0: ( x < -90 )? -90: x;
		my_RealTimeLeaderboardUI.SetLocalPositionX( x );
	}
}
