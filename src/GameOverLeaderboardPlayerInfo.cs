/*
 * Fills one leaderboard row from plain values: text labels, a country sprite named by the country
 * string, a level sprite and in-level star count from StarsSystem, a plane sprite picked by index,
 * and a background colour that marks the local player. The two Initialized overloads differ in
 * whether the kill label is set. Reset clears a row to placeholder values.
 */
using UnityEngine;

public class GameOverLeaderboardPlayerInfo : MonoBehaviour
{	
	[SerializeField]
	private UISprite bg_UISprite;
	[SerializeField]
	private UILabel ranking_UILabel;
	[SerializeField]
	private UILabel name_UILabel;
	[SerializeField]
	private UISprite country_UISprite;
	[SerializeField]
	private UILabel kill_UILabel;
	[SerializeField]
	private UILabel score_UILabel;
	[SerializeField]
	private UISprite level_UISprite;
	[SerializeField]
	private UILabel starsCount_UILabel;
	[SerializeField]
	private UISprite plane_UISprite;


	public void Initialized(string ranking, string name, string country, int stars, int kill, int score, int totalScore, int usingPlaneIndex, bool isMine)
	{
		ranking_UILabel.text = ranking;
		name_UILabel.text = name;
		country_UISprite.spriteName = country;
		kill_UILabel.text = kill.ToString();
		score_UILabel.text = score.ToString();
		// The star total goes through StarsSystem twice: once for the level badge sprite and once
		// for the number of stars within the current level.
		level_UISprite.spriteName = StarsSystem.GetLevelSpriteName(stars);
		starsCount_UILabel.text = StarsSystem.CalculateNowLevelStars(stars).ToString();
		plane_UISprite.spriteName = GetPlaneSpriteName(usingPlaneIndex);
		if(isMine)
		{
			// The own row is yellow (255, 255, 56 on a 0–255 scale, divided down to Unity's 0–1
			// range). Other rows are light blue (102, 212, 252).
			bg_UISprite.color = new Color(255F/255F, 255F/255F, 56F/255F);
		}
		else
		{
			bg_UISprite.color = new Color(102F/255F, 212F/255F, 252F/255F);
		}
	}

	public void Initialized(string ranking, string name, string country, int stars, int score, int usingPlaneIndex, bool isMine)
	{
		ranking_UILabel.text = ranking;
		name_UILabel.text = name;
		country_UISprite.spriteName = country;
		score_UILabel.text = score.ToString();
		level_UISprite.spriteName = StarsSystem.GetLevelSpriteName(stars);
		starsCount_UILabel.text = StarsSystem.CalculateNowLevelStars(stars).ToString();
		plane_UISprite.spriteName = GetPlaneSpriteName(usingPlaneIndex);
		if(isMine)
		{
			bg_UISprite.color = new Color(255F/255F, 255F/255F, 56F/255F);
		}
		else
		{
			bg_UISprite.color = new Color(102F/255F, 212F/255F, 252F/255F);
		}
	}

	public void Reset()
	{
		ranking_UILabel.text = "---";
		name_UILabel.text = "---";
		country_UISprite.spriteName = string.Empty;
		// The kill and score labels are checked before use because a row may leave them
		// unassigned; the other labels are used directly.
		if(kill_UILabel)
		{
			kill_UILabel.text = string.Empty;
		}
		if(score_UILabel)
		{
			score_UILabel.text = string.Empty;
		}
	}

	private string GetPlaneSpriteName(int usingPlaneIndex)
	{
		// Indices 0 to 6 map to Plane01 to Plane07, so 3 gives "Plane04_Transparent_UI". Any other
		// value falls back to Plane01.
		switch(usingPlaneIndex)
		{
		case 0:
			return "Plane01_Transparent_UI";
		case 1:
			return "Plane02_Transparent_UI";
		case 2:
			return "Plane03_Transparent_UI";
		case 3:
			return "Plane04_Transparent_UI";
		case 4:
			return "Plane05_Transparent_UI";
		case 5:
			return "Plane06_Transparent_UI";
		case 6:
			return "Plane07_Transparent_UI";
		default:
			return "Plane01_Transparent_UI";
		}
	}
}
