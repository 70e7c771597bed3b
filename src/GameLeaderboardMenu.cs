/*
 * Switches a leaderboard popup between today's board, the all-time board and the player's info,
 * showing the matching header for each.
 */
using UnityEngine;  

public class GameLeaderboardMenu : MonoBehaviour
{
	//今日排行榜
	[SerializeField]
	private Leaderboard theBest_Today_Leaderboard;
	//總排行榜
	[SerializeField]
	private Leaderboard theBest_Total_Leaderboard;


	[SerializeField]
	private PersonInfo personInfo;

	[SerializeField]
	private GameObject board_Up01;

	[SerializeField]
	private GameObject board_Up02;

	[SerializeField]
	private GameObject board_Up03;

	public void OpenMenu()
	{
		gameObject.SetActive(true);
		// Opening always lands on today's board.
		OpenTheBestToday();
	}
	public void CloseMenu()
	{
		gameObject.SetActive(false);
	}

	public void CloseAll()
	{
		theBest_Today_Leaderboard.Close();
		theBest_Total_Leaderboard.Close();
		personInfo.Close();

		board_Up01.SetActive(false);
		board_Up02.SetActive(false);
		board_Up03.SetActive(false);
	}

	public void OpenTheBestToday()
	{
		// Closing everything first leaves exactly one board and its header visible.
		CloseAll();
		board_Up01.SetActive(true);
		theBest_Today_Leaderboard.Open();
	}
	public void OpenTheBestTotal()
	{
		CloseAll();
		board_Up02.SetActive(true);
		theBest_Total_Leaderboard.Open();
	}
	public void OpenPersonInfo()
	{
		CloseAll();
		board_Up03.SetActive(true);
		personInfo.Open();
	}
}
