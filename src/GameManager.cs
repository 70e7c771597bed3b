/*
 * Runs a whole round and its menus. GameStart checks the player's name, swaps the menu objects for
 * the game objects and starts a network request for opponents. That request calls back into
 * GameStart2, which logs in the local player, creates AI players, places everyone, starts the
 * music and the timers, and sets the state to Start. GameOver runs once per round: it pays out
 * money, fills the ranking, level and comparison screens, updates the stored averages and records,
 * and resets the map. ResetGame then restores the menu scene. The static gameState and
 * gameStartTime are shared by every method and are readable from other classes.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Takes the values StandBy before and between rounds, Start while playing, Pause while paused
	/// and End after GameOver. Revive and GameOver test for End so that a finished round is not
	/// restarted or scored twice.
	/// </summary>
	public static GameState gameState;

	[SerializeField] private GameObject logo;
   [SerializeField] private GameMainMenu gameMainMenu;
   [SerializeField] private GameObject gameMatchingMenu;
   [SerializeField] private GamePlayingMenu gamePlayingMenu;
	[SerializeField] private GameObject gameResumeMenu;
	[SerializeField] private GameOverMenu gameOverMenu;
	[SerializeField] private GameWinMenu gameWinMenu;
	[SerializeField] private UILabel nowSurvivorCount_UIlabel;
	[SerializeField] private PlayerCreater playerCreater;
	[SerializeField] private GameResetSystem gameResetSystem;
	[SerializeField] private GameBGM gameBGM;
	public GameCamera gameCamera;
	[SerializeField] private PlantAndStoneCreater plantAndStoneCreater;
	[SerializeField] private AudioClip gameOverSound;
	[SerializeField] private AudioClip getMoneySound;
	[SerializeField] private PoisonGas poisonGas;
	[SerializeField] private GameTutorial gameTutorial;
	[SerializeField] private BroadcastSystem broadcastSystem;
	[SerializeField] private Helicopter helicopter;
	[SerializeField] private AmbientSystem ambientSystem;
	[SerializeField] private CloudSystem cloudSystem;
	[SerializeField] private RateWindow rateWindow;
	[SerializeField] private ExpCreater expCreater;
	[SerializeField] private GameTimeSystem gameTimeSystem;
	[SerializeField] private RankingMenu rankingMenu;
	[SerializeField] private LevelMenu levelMenu;
	[SerializeField] private PlayerAverageMessage playerAverageMessage;
	[SerializeField] private RewardsMenu rewardsMenu;
	[SerializeField] private GameOverLeaderboardMenu gameOverLeaderboardMenu;
	[SerializeField] private AudioListener audioListener_Menu;
	[SerializeField] private AudioListener audioListener_Game;
	[SerializeField] private StarsSystem starsSystem;
	[SerializeField] private KillSystem killSystem;
	[SerializeField] private HitsComboSystem hitsComboSystem;
	[SerializeField] private GameNetwork gameNetwork;
	[SerializeField] private FreeGiftTimer freeGiftTimer;
	[SerializeField] private GameObject gameScene_GameObjects;
	[SerializeField] private GameObject menuScene_GameObjects;
	[SerializeField] private GameObject confettiParticle;
	[SerializeField] private TweenPosition matchingBG_TweenPosition;

	/// <summary>
	/// Holds Time.time at the moment GameStart2 begins play. Every elapsed-time value here is
	/// Time.time minus this value.
	/// </summary>
	public static float gameStartTime;
	string gamePassTime;

	// Use this for initialization
	void Start () {
		gameState = GameState.StandBy;
	}
	
	/// <summary>
	/// Places a new random map, resets the clouds and spawns experience items around the camera's
	/// current position. GameStart2 and Revive call it before they enable player control.
	/// </summary>
	private void RandomBornPoint() {
		gameResetSystem.RandomMapAndShow();

		cloudSystem.PersetCloud();
		expCreater.InstantiateItem(gameCamera.transform.position, 50, 380, 100, false, true);
	}

	public void StartGameButtonOpen() {
		gameMainMenu.StartGameButtonOpen();
	}

	public void DestroyLogo() {
		if (logo) {
			Destroy(logo);
		}
	}

	/// <summary>
	/// Only the local player's death ends the round; every other death passes through this method
	/// with no effect.
	/// </summary>
	public void SurvivorDie(bool isPlayerDie) {
		if (isPlayerDie) {
			GameOver();
		} 
	}
	
	private void Revive() {
		if (gameState != GameState.End) {
			RandomBornPoint();
			playerCreater.ActivePlayerControl();

		}
	}

	#region Main
	/// <summary>
	/// A blank name stops the start here with a warning, before any scene objects change. Otherwise
	/// the round continues in GameStart2, which GetRandomPlayers calls after it finishes or after
	/// about three seconds.
	/// </summary>
	public void GameStart() {
		if (PlayerInformation.MyName.Trim() == string.Empty) {
			gameMainMenu.WarningNullName();
			return;
		}

		RenderSettings.ambientLight = new Color(0.396f, 0.396f, 0.396f);

        menuScene_GameObjects.SetActive(false);
        gameScene_GameObjects.SetActive(true);

		gameMainMenu.CloseMenu();

		gameMatchingMenu.SetActive(true);
        matchingBG_TweenPosition.ResetToBeginning();
        matchingBG_TweenPosition.PlayForward();

        StartCoroutine(gameNetwork.GetRandomPlayers(GameStart2));
	}
   
	/// <summary>
	/// playerInfos is the server's reply, or an empty string if the request failed or timed out.
	/// The local player logs in before the AI players are created, and ScoresRankingSystem is
	/// initialized afterwards, so it receives the full player list.
	/// </summary>
	private void GameStart2(string playerInfos) {

        gameMatchingMenu.SetActive(false);      
		gamePlayingMenu.OpenMenu();
		PlayerManageSystem.Initialized();
		PlayerManageSystem.Login(false, PlayerManageSystem.GetID(true), PlayerInformation.MyName, PlayerInformation.MyCountry, 
			 PlayerInformation.MyStars, 0, 0, PlayerCharacter.Common, PlayerInformation.UsingCarIndex, AIFeature.Normal);

		// With no reply, 19 AI players are created without server data; with a reply, that data is
		// passed on. Either way there are 19 AI players alongside the local player.
		if (playerInfos == string.Empty) {
			PlayerManageSystem.CreateAIPlayer(19);
		} else {
			PlayerManageSystem.CreateAIPlayer(19, playerInfos);  
		}

		audioListener_Menu.enabled = false;
		audioListener_Game.enabled = true;

		RandomBornPoint();
		
		ScoresRankingSystem.Initialized(PlayerManageSystem.playerInfos);

		gameBGM.PlayGameBGM();

		gameState = GameState.Start;
		

		gameStartTime = Time.time;
		playerCreater.ActivePlayerControl();
		gameResetSystem.ActiveAll();
		
		// These methods are scheduled by name, and GameOver cancels them by the same strings, so a
		// rename must change both places. They run every 3 s and every 10 s of scaled time.
		InvokeRepeating("UpdatePlayerScore2", 3f, 3f);
		InvokeRepeating("SimulateAIKillGetExpCalculate", 10f, 10f);
		
		starsSystem.Initialized();
	}
   
	private void UpdatePlayerScore2() {
		PlayerManageSystem.AIGetExp(Time.time - gameStartTime);
	}

	private void SimulateAIKillGetExpCalculate() {
		PlayerManageSystem.SimulateAIKillGetExpCalculate(Time.time - gameStartTime);
	}

	/// <summary>
	/// A timeScale of 0 stops scaled time, so the repeating AI updates above stop running until
	/// GameResume sets it back to 1.
	/// </summary>
	public void GamePause() {
		Time.timeScale = 0f;
		gameState = GameState.Pause;
		gameCamera.OpenBlur();

		gamePlayingMenu.CloseMenu();
		gameResumeMenu.SetActive(true);
	}

	public void GameResume() {
		Time.timeScale = 1f;
		gameState = GameState.Start;
		gameCamera.CloseBlur();

		gameResumeMenu.SetActive(false);
		gamePlayingMenu.OpenMenu();
	}

	private void CalculateScoreAndTime() {
		gamePassTime = FormatConvetor.TimeFormatTo_mm_ss(Time.time - gameStartTime);
	}

	/// <summary>
	/// The confetti turns on at every call, but the scoring below runs only on the first call of a
	/// round, because gameState becomes End at once.
	/// </summary>
	public void GameOver() {
		confettiParticle.SetActive(true);
		
		if (gameState != GameState.End) {
			
			gameState = GameState.End;
			++PlayerInformation.PlayCount;

            CancelInvoke("UpdatePlayerScore2");
            CancelInvoke("SimulateAIKillGetExpCalculate");

			gamePlayingMenu.CloseMenu();

			rankingMenu.SetScore(PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).totalScore, PlayerInformation.TheBestScore);
			rankingMenu.SetRanking(ScoresRankingSystem.GetRanking(PlayerManageSystem.myID));

			PlayerInfo myPlayerInfo = PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID);
			PlayerKillInfo myPlayerKillInfo = killSystem.GetPlayerKillInfo(PlayerManageSystem.myID);
			// Money is a tenth of the total score, plus 5 per kill, plus the kill-combo and
			// hit-combo scores, each part floored. For example, a score of 1234, 7 kills, a
			// kill-combo score of 12.6 and a hit-combo score of 8.9 give 123 + 35 + 12 + 8 = 178.
			PlayerInformation.Money += Mathf.FloorToInt(myPlayerInfo.totalScore * 0.1f) + myPlayerInfo.kill * 5 
				+ Mathf.FloorToInt(myPlayerKillInfo != null? myPlayerKillInfo.killComboScore : 0)
				+ Mathf.FloorToInt(hitsComboSystem.hitsComboScore);

			rankingMenu.SetRewards(Mathf.FloorToInt(myPlayerInfo.totalScore * 0.1f), myPlayerInfo.kill * 5, 
				Mathf.FloorToInt(myPlayerKillInfo != null? myPlayerKillInfo.killComboScore : 0),
				Mathf.FloorToInt(hitsComboSystem.hitsComboScore));

			rankingMenu.OpenMenu();

			levelMenu.Initialized(starsSystem.originStar, starsSystem.gotStars, starsSystem.nowStar);

			playerAverageMessage.gameObject.SetActive(true);
			// These reference averages are random integers, and the upper bound is excluded: a
			// score average falls between 1000 and 1199, a kill average between 30 and 39.
			float averageScore = Random.Range(1000, 1200);
			float averageKills = Random.Range(30, 40);
			float averageComboKills = Random.Range(5, 9);
			float averageComboHits = Random.Range(40, 51);
			float averageDamage = Random.Range(60, 71);
			// The counter limits the comparison messages to four. Checks run in a fixed order, so
			// the earlier checks win when more than four pass.
			int playerAverageMessageCount = 0;
			
			if (playerAverageMessageCount < 4 && myPlayerInfo.totalScore > averageScore) {
				playerAverageMessage.SetScoreMessage(myPlayerInfo.totalScore, averageScore);
				++playerAverageMessageCount;
			}

			if (playerAverageMessageCount < 4) {
				if ((myPlayerKillInfo != null ? myPlayerKillInfo.killCount : 0) > averageKills) {
					playerAverageMessage.SetKillCountMessage(myPlayerKillInfo != null ? myPlayerKillInfo.killCount : 0, averageKills);
					
					++playerAverageMessageCount;
				}
			}
			
			if (playerAverageMessageCount < 4) {
				if ((myPlayerKillInfo != null ? myPlayerKillInfo.killCombo : 0) > averageComboKills) {
					playerAverageMessage.SetKillsComboMessage(myPlayerKillInfo != null ? myPlayerKillInfo.killCombo : 0, averageComboKills);
					++playerAverageMessageCount;
				}
			}
			
			if (playerAverageMessageCount < 4 && hitsComboSystem.maxHitsCombo > averageComboHits) {
				playerAverageMessage.SethitsComboMessage(hitsComboSystem.maxHitsCombo, averageComboHits);
				++playerAverageMessageCount;
			}
			
			if (playerAverageMessageCount < 4 && myPlayerInfo.damage > averageDamage) {
				playerAverageMessage.SetDamageMessage(myPlayerInfo.damage, averageDamage);
				++playerAverageMessageCount;
			}
			
			if (playerAverageMessageCount < 4) {
				if ((myPlayerKillInfo != null ? myPlayerKillInfo.killCount : 0) > PlayerInformation.AverageKills) {
					playerAverageMessage.SetMyAverageKills(myPlayerKillInfo != null ? myPlayerKillInfo.killCount : 0, PlayerInformation.AverageKills);
					++playerAverageMessageCount;
				} 
			}
			
			// Each comparison uses the stored average from before this round, and only then is the
			// average updated. The new average is the mean of this round's value and the old
			// average, rounded through a string. For example, 10 kills against an average of 6
			// stores 8.
			PlayerInformation.AverageKills = float.Parse((((myPlayerKillInfo != null ? myPlayerKillInfo.killCount : 0) + PlayerInformation.AverageKills) / 2f).ToString("f"));
			
			if (playerAverageMessageCount < 4) {
				if ((myPlayerKillInfo != null ? myPlayerKillInfo.killCombo : 0) > PlayerInformation.AverageComboKills) {
					playerAverageMessage.SetMyAverageComboKills(myPlayerKillInfo != null ? myPlayerKillInfo.killCombo : 0, PlayerInformation.AverageComboKills);
					++playerAverageMessageCount;
				} 
			}
			
			PlayerInformation.AverageComboKills = float.Parse((((myPlayerKillInfo != null ? myPlayerKillInfo.killCombo : 0) + PlayerInformation.AverageComboKills) / 2f).ToString("f"));
			
			if (playerAverageMessageCount < 4 && hitsComboSystem.maxHitsCombo > PlayerInformation.AverageComboHits) {
				playerAverageMessage.SetMyAverageComboHits(hitsComboSystem.maxHitsCombo, PlayerInformation.AverageComboHits);
				++playerAverageMessageCount;
			}
			
			PlayerInformation.AverageComboHits = float.Parse(((hitsComboSystem.maxHitsCombo + PlayerInformation.AverageComboHits) / 2f).ToString("f"));
			
			if (playerAverageMessageCount < 4 && myPlayerInfo.score > PlayerInformation.AverageScore) {
				playerAverageMessage.SetMyAverageScore(myPlayerInfo.score, PlayerInformation.AverageScore);
				++playerAverageMessageCount;
			}
			
			PlayerInformation.AverageScore = float.Parse(((myPlayerInfo.score + PlayerInformation.AverageScore) / 2f).ToString("f"));

			// The AI kill simulation runs before the leaderboard is built, so the final ranking
			// includes its results.
			PlayerManageSystem.SimulateAIKillCalculate();
			gameOverLeaderboardMenu.InstantiatePlayerInfos(ScoresRankingSystem.rankingInfos);

			// The all-time best, today's best, the best kills in a round and the kill total are
			// updated only after the payout and the messages above have read the old values.
			SetTheBestScore(PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).totalScore);
			SetTodayBestScore(PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).totalScore);
			SetTheBestKillsARound(PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).kill);
			SetTotalKillsCount(PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).kill);

			gameResetSystem.ResetAll();


		}
	}
	
	private void PlayGameOverSound() {
		AudioSource.PlayClipAtPoint(gameOverSound, Vector3.zero);
	}

	public void PlayGetMoneySound() {
		AudioSource.PlayClipAtPoint(getMoneySound, Vector3.zero, 0.5f);
	}

	private void GameOver2() {
		gameCamera.OpenBlur();
		gamePlayingMenu.CloseMenu();	
	}

	/// <summary>
	/// Undoes what GameStart and GameStart2 changed: the scene objects, the ambient light, the
	/// listeners, the timeScale, the music and the blur. The state goes back to StandBy last.
	/// </summary>
	public void ResetGame() {
		confettiParticle.SetActive(false);

		gameScene_GameObjects.SetActive(false);
		menuScene_GameObjects.SetActive(true);
		RenderSettings.ambientLight = new Color(0.933f, 0.949f, 1f);

		audioListener_Menu.enabled = true;
		audioListener_Game.enabled = false;

		Reset();
		
		gameBGM.PlayMenuBGM();

		gameMainMenu.OpenMenu();
		
		gameCamera.CloseBlur();
		cloudSystem.PersetCloud();
		
		gameState = GameState.StandBy;
	}
	
	private void Reset() {
		Time.timeScale = 1f;
	}

	private void CloseUpTimeStart() {
		// fixedDeltaTime is scaled along with timeScale, so physics keeps the same number of steps
		// per real second. At 0.25 the step becomes 0.005.
		Time.timeScale = 0.25f;
		Time.fixedDeltaTime = 0.02f * Time.timeScale;
	}

	private void CloseUpTimeCancel() {
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
	}

	private void SetTheBestScore(int newScore) {
		if (newScore > PlayerInformation.TheBestScore) {
			PlayerInformation.TheBestScore = newScore;
		}
	}

	private void SetTodayBestScore(int newScore) {
		// When network time is available, the stored date is updated first, so the comparison
		// below checks today's best score for that date.
		if (freeGiftTimer.getNetworkTimeCompleted) {
         
			PlayerInformation.SetTodayDateTime(freeGiftTimer.lastGotDateTime);
		}
      
		if (newScore > PlayerInformation.TodayBestScore) {
			PlayerInformation.TodayBestScore = newScore;
		}
	}

	private void SetTheBestKillsARound(int kills) {
		if (kills > PlayerInformation.TheBestKillsARound) {
			PlayerInformation.TheBestKillsARound = kills;
		}
	}

	private void SetTotalKillsCount(int kills) {
		PlayerInformation.TotalKillsCount += kills;
	}
	#endregion
}
