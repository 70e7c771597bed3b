/*
 * Keeps the static roster of players for a match: the local player plus AI entries, each added
 * through Login with an ID handed out by GetID. Other code marks entries as spawned or not with
 * BeInstantiate and BeDestroy, and that flag decides which AIs gain score off-screen through
 * AIGetExp and SimulateAIKillGetExpCalculate. Every score change goes through PlayerGetExp, which
 * also submits the new score to ScoresRankingSystem and refreshes the in-game menu for the local
 * player. Initialized must run first, since Reset and the roster methods use the list it creates.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerManageSystem : MonoBehaviour
{
	public static List<PlayerInfo> playerInfos; //儲存玩家的訊息
	private static int idIndex;  //玩家ID編號總數 要加入一個玩家時 玩家的ID編號為idIndex 並且idIndex+1

	/// <summary>
	/// ID of the local player, used to leave it out of AI simulation. Reset sets it to 0, which is
	/// also the first ID GetID hands out.
	/// </summary>
	public static int myID; 

	/// <summary>
	/// Found by tag on the first local score change and cached.
	/// </summary>
	private static GamePlayingMenu gamePlayingMenu; //遊戲中的UI介面
	private static GameManager gameManager;

	//--------
	
	public static void Reset()  //初始化
	{
		idIndex = 0;
		myID = 0;
		// Clear needs the list, so Initialized must have run before Reset.
		playerInfos.Clear();
	}

	public static void Initialized()
	{
		playerInfos = new List<PlayerInfo>();
	}

	/// <summary>
	/// Returns the current counter and then increments it, so IDs run 0, 1, 2 in call order. When
	/// isMine is true, the returned ID is also stored as myID.
	/// </summary>
	public static int GetID( bool isMine )
	{
		if ( isMine ) 
		{
			myID = idIndex;
		}
		return idIndex++;
	}

	public static bool IsMyID( int id )
	{
		if ( id == myID ) 
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds the entry without checking for a duplicate ID. New entries start as not spawned.
	/// </summary>
	public static void Login( bool isAI, int id, string name, string country, int stars, int exp
	                         ,int score, PlayerCharacter playerCharacter, int usingPlaneIndex, AIFeature aiFeature )   //玩家登入
	{
		playerInfos.Add( new PlayerInfo( isAI, id, name, country, stars, exp
		                                ,score, playerCharacter, usingPlaneIndex, false, aiFeature ) );
	}

	public static void Logout()   //玩家登出
	{
	}

	//--------

	public static void BeInstantiate( int id )
	{
		// Flags only the first entry with this ID as spawned, which removes it from off-screen AI
		// scoring. Unknown IDs are ignored.
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id == id ) 
			{
				playerInfos[i].isInstantiate = true;
				return;
			}
		}
	}

	public static void BeDestroy( int id )
	{
		// Clearing the flag puts the entry back among the opponents that AIGetExp,
		// GetRandomPlayerInfo and SimulateAIKillGetExpCalculate may pick.
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id == id ) 
			{
				playerInfos[i].isInstantiate = false;
				return;
			}
		}
	}

	//--------

	public static void CreateAIPlayer( int count )
	{
		// This is the share of the list each AI represents. With count 4 it is 25, so i=0 gives 25
		// (Hard), i=1 and i=2 give 50 and 75 (Normal), and i=3 gives 100 (Easy).
		float percent = 1f/count*100f; //AI百分比
		for ( int i=0; i<count; i++ )
		{
			var types = System.Enum.GetValues(typeof(PlayerCharacter)) as PlayerCharacter[]; //亂數取得角色名稱
			var index = Random.Range( 0, types.Length );
			PlayerCharacter playerCharacter =types[index]; 

			int id = PlayerManageSystem.GetID( false );  //取得玩家ID編號
			int exp = Random.Range( 0, 600 ); //亂數取得經驗值

			//25%玩家是高水準 75%玩家是中水準 其餘玩家是低水準
			if ( percent*(i+1) <= 25f ) 
			{
				// Hard AIs take a plane index of 0–6, Normal 0–5 and Easy 0–2, because the integer
				// Random.Range excludes its upper bound. Score starts equal to exp.
				Login( true, id, RandomPlayerName(i), "China", 
				       Random.Range(0,45), exp, exp, playerCharacter, Random.Range(0,7), AIFeature.Hard );
			}
			else if ( percent*(i+1) <= 75f ) 
			{
				Login( true, id, RandomPlayerName(i), "China", 
				       Random.Range(0,45), exp, exp, playerCharacter, Random.Range(0,6), AIFeature.Normal );
			}
			else 
			{
				Login( true, id, RandomPlayerName(i), "China", 
				       Random.Range(0,45), exp, exp, playerCharacter, Random.Range(0,3), AIFeature.Easy );
			}
		}
	}

	public static void CreateAIPlayer( int count, string newPlayerInfosString )
	{
		// Entries are '/'-separated and their fields '|'-separated: network ID, name, stars,
		// country, plane index. Character and exp are still random.
		string[] newPlayerInfos = newPlayerInfosString.Split( "/"[0] ); //分割玩家訊息
		float percent = 1f/count*100f;

		string netWorkID = PlayerInformation.GetPlayerNetworkID();

		for ( int i=0; i<count; i++ )
		{
			string[] values = newPlayerInfos[i].Split( "|"[0] );
			// The local player's own entry is skipped. Raising count makes the loop read one more
			// entry, so it still creates count AIs, while percent keeps the original count.
			if ( netWorkID == values[0] ) 
			{
				count ++;
				continue;
			}

			var types = System.Enum.GetValues(typeof(PlayerCharacter)) as PlayerCharacter[]; //亂數取得角色名稱
			var index = Random.Range( 0, types.Length );
			PlayerCharacter playerCharacter =types[index]; 

			int id = PlayerManageSystem.GetID( false );  //取得玩家ID編號
			int exp = Random.Range( 0, 600 ); //亂數取得經驗值

			//25%玩家是高水準 75%玩家是中水準 其餘玩家是低水準 
			if ( percent*(i+1) <= 25f ) 
			{
				Login( true, id, values[1], values[3], 
				       int.Parse(values[2]), exp, exp, playerCharacter, int.Parse(values[4]), AIFeature.Hard );
			}
			else if ( percent*(i+1) <= 75f ) 
			{
				Login( true, id, values[1], values[3], 
				      int.Parse(values[2]), exp, exp, playerCharacter, int.Parse(values[4]), AIFeature.Normal );
			}
			else 
			{
				Login( true, id, values[1], values[3], 
				      int.Parse(values[2]), exp, exp, playerCharacter, int.Parse(values[4]), AIFeature.Easy );
			}
		}
	}

	//--------

	public static bool HasOpponentOutOfPlay()
	{
		// True when any entry other than the local player is not spawned.
		return playerInfos.Exists( p => p.id != myID && !p.isInstantiate );
	}

	public static PlayerInfo GetRandomPlayerInfo()  //隨機取一個玩家訊息
	{
		// Retries by recursion until it finds an AI that is not spawned; null when none is left.
		if ( !HasOpponentOutOfPlay() ) 
		{
			return null;
		}
		int index = Random.Range( 0, playerInfos.Count );

		//如果不是自己或則沒有活著
		if ( playerInfos[index].id !=myID && !playerInfos[index].isInstantiate  ) 
		{
			return playerInfos[index];
		}
		
		//重新取一個玩家
		return GetRandomPlayerInfo(); 
	}

	//--------

	public static void PlayerGetExp( int id, int expCount ) //玩家取得經驗值 並且 取得分數
	{
		// The loop does not stop at the first match, so every entry sharing this ID receives the
		// exp.
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id == id ) 
			{
				PlayerGetExp( playerInfos[i], expCount );
			}
		}
	}

	public static void PlayerGetExp( PlayerInfo playerInfo, int expCount )
	{
		// ClearPlayerExpAndScore leaves totalScore alone, so it keeps the whole round's gains for
		// SimulateAIKillCalculate.
		playerInfo.exp += expCount;
		playerInfo.score += expCount;
		playerInfo.totalScore += expCount; //紀錄此回合遊玩過程總收到的得分

		ScoresRankingSystem.SubmitScore(playerInfo.id, playerInfo.name, playerInfo.score, playerInfo.usingPlaneIndex); //上傳

		// Only the local player's change reaches the on-screen score.
		if ( IsMyID(playerInfo.id) ) 
		{
			if ( !gamePlayingMenu ) 
			{
				gamePlayingMenu = GameObject.FindWithTag( "GamePlayingMenu" ).GetComponent<GamePlayingMenu>();
			}
			gamePlayingMenu.SetScore( playerInfo.score );
		}

		if ( !gameManager ) 
		{
			gameManager = GameObject.FindWithTag( "GameManager" ).GetComponent<GameManager>();
		}
	}

	//--------

	public static void ClearPlayerExpAndScore( int id )
	{
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id == id ) 
			{
				// exp and score go to 0 and the zero score is submitted, but totalScore and kill
				// are kept.
				playerInfos[i].exp = 0;
				playerInfos[i].score = 0;

				ScoresRankingSystem.SubmitScore(id, playerInfos[i].name, playerInfos[i].score, playerInfos[i].usingPlaneIndex);
				return;
			}
		}
	}

	public static void AIGetExp( float passTime ) //AI遊戲自動增加分數
	{
		int randExpCount = 0;  //相差間格時間的經驗值
		int bonusExpCount = 0; //並且後會增加更多的獎勵
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id != myID && !playerInfos[i].isInstantiate ) //如果不是自己或則沒有活著
			{
				// The bonus grows with exp by integer division. Exp 260 gives 5, so an entry in
				// the first quarter of the list draws Random.Range(6, 15), which is 6–14 points.
				bonusExpCount = Mathf.FloorToInt( playerInfos[i].exp/50 );
				// The tier follows the entry's position in the list. With 8 entries, indexes 0–1
				// draw up to 9+bonus, 2–3 up to 7+bonus, 4–5 up to 5+bonus and 6–7 up to 3+bonus.
				if ( i<playerInfos.Count*0.25f ) 
				{
					randExpCount = Random.Range(1+bonusExpCount,10+bonusExpCount);
				}
				else if  ( i<playerInfos.Count*0.5f ) 
				{
					randExpCount = Random.Range(1+bonusExpCount,8+bonusExpCount);
				}
				else if ( i<playerInfos.Count*0.75f ) 
				{
					randExpCount = Random.Range(1+bonusExpCount,6+bonusExpCount);
				}
				else 
				{
					randExpCount = Random.Range(1+bonusExpCount,4+bonusExpCount);
				}
				PlayerGetExp( playerInfos[i], randExpCount );
			}
		}
	}

	public static void SimulateAIKillCalculate()  //AI虛擬殺死其他玩家
	{
		int minKillBonus = 0;  
		int maxKillBonus = 0;
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			// Spawned AIs are included here; only the local player is skipped.
			if ( playerInfos[i].id != myID ) //如果不是自己
			{
				//玩家的總得分越高 殺死的數量會越高
				minKillBonus = Mathf.FloorToInt( playerInfos[i].totalScore/300 );  //單個玩家回合遊戲過程中總得到的分數
				maxKillBonus = Mathf.FloorToInt( playerInfos[i].totalScore/100 );  //單個玩家回合遊戲過程中總得到的分數
				// With totalScore 600 the bonuses are 2 and 6, so kill rises by 2–9.
				playerInfos[i].kill += Random.Range( 0+minKillBonus, 4+maxKillBonus );
			}
		}
	}

	public static void SimulateAIKillGetExpCalculate( float passTime )
	{
		//AI虛擬殺死一個玩家並取得經驗值
		//遊戲經過越多 獲得的經驗值越多
		// Only an AI that is not spawned can score, so with none left nobody does.
		while ( HasOpponentOutOfPlay() ) 
		{
			// Draws random indexes until one hits an unspawned opponent. The loop condition
			// guarantees such an entry exists.
			int index = Random.Range( 0, playerInfos.Count );
			int addScore = 0;
			if ( playerInfos[index].id != myID && !playerInfos[index].isInstantiate ) //如果不是自己或則沒有活著
			{
				// Mean level 4 at passTime 130 s gives (30 + 40) × (2 + 1) = 210.
				addScore = ( 30 + ( 10 * GetPlayersLvMean() ) ) * ( Mathf.FloorToInt(passTime/60)+1 ); //玩家的等級越高,取得的經驗值就越高 30 + ( 10 * 玩家等級 ) * ( 分鐘+1 )
				playerInfos[index].kill ++;
				PlayerGetExp( playerInfos[index], addScore );
				return;
			}
		}
	}

	public static void KillPlayer( int id )  //殺死玩家
	{
		// Counts a kill for the first entry with this ID. Unknown IDs are ignored.
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id == id ) 
			{
				playerInfos[i].kill ++;
				return;
			}
		}
	}

	//--------

	public static void MakeDamage( int id, int damage )
	{
		// Adds to the entry at list position myID, after checking that the position exists.
		if ( myID >= 0 && myID <= playerInfos.Count-1 ) 
		{
			playerInfos[myID].damage += damage;
		}
	}

	//--------

	public static PlayerInfo GetPlayerInfo( int id ) //取得玩家訊息
	{
		// Returns the first entry with the ID, or null when none matches.
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			if ( playerInfos[i].id == id ) 
			{
				return playerInfos[i];
			}
		}
		return null;
	}

	//--------

	private static int GetPlayersLvMean()
	{
		// Averages GetLvByExp over every entry, including the local player.
		int lv = 0;
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			lv += GetLvByExp( playerInfos[i].exp );
		}
		return Mathf.RoundToInt( (float)lv/playerInfos.Count ); //得到所有玩家的平均等級 Mathf.RoundToInt(3.7f) -> 4
	}

	private static int GetLvByExp( int exp ) //依照經驗值取得等級
	{
		// Exp 100 falls in the 80–159 band and gives level 5. Anything from 860 up gives 15.
		if ( exp < 5 ) 
		{
			return 1;
		}
		else if ( exp < 10 ) 
		{
			return 2;
		}
		else if ( exp < 20 ) 
		{
			return 3;
		}
		else if ( exp < 80 ) 
		{
			return 4;
		}
		else if ( exp < 160 ) 
		{
			return 5;
		}
		else if ( exp < 240 ) 
		{
			return 6;
		}
		else if ( exp < 320 ) 
		{
			return 7;
		}
		else if ( exp < 400 ) 
		{
			return 8;
		}
		else if ( exp < 480 ) 
		{
			return 9;
		}
		else if ( exp < 540 ) 
		{
			return 10;
		}
		else if ( exp < 620 ) 
		{
			return 11;
		}  
		else if ( exp < 700 ) 
		{
			return 12;
		}  
		else if ( exp < 780 ) 
		{
			return 13;
		} 
		else if ( exp < 860 ) 
		{
			return 14;
		}  
		else if ( exp < 940 ) 
		{
			return 15;
		} 
		return 15;
	}

	//--------

	private static void PrintMessage()
	{
		Debug.Log( "---" );
		for ( int i=0; i<playerInfos.Count; i++ )
		{
			Debug.Log( playerInfos[i].id + "   " + playerInfos[i].name + "   " + playerInfos[i].score );
		}
		Debug.Log( "---" );
	}

	//--------

	private static string RandomPlayerName( int index )
	{
		// index picks the name directly, so it must stay below the 19 names here.
		string[] names = {
		"AI891823", "AI959309", "AI643619", "AI743694", "AI836582",  
		"AI88735" , "AI592734", "AI602304", "AI588614", "AI331498", 
		"AI712519", "AI913694", "AI949189", "AI421033", "AI818392",  
		"AI748174", "AI19173",  "AI51839",  "AI71864"
		};
				
		return names[index];
	}
}
