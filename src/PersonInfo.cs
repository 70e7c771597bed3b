/*
 * Fills a player stats panel from PlayerInformation each time Open is called, then shows it. Below
 * 42 stars it shows the star row, lighting as many sprites as StarsSystem.CalculateNowLevelStars
 * returns. At 42 or more it hides the row and prints that count as a number instead.
 */
using UnityEngine;

public class PersonInfo : MonoBehaviour 
{
	[SerializeField]
	private UILabel theBestKillRound_UILabel;
	[SerializeField]
	private UILabel totalKill_UILabel;
	[SerializeField]
	private UILabel theBestScoreRound_UILabel;
	[SerializeField]
	private UILabel levelName_UILabel;
	[SerializeField]
	private UISprite levelTexture_UISprite;

	[SerializeField]
	private UISprite[] stars_UISprites;
	[SerializeField]
	private UILabel starsCount_UILabel;

	[SerializeField]
	private GameObject threeStars_GO;
	[SerializeField]
	private GameObject starsN_GO;

	public void Open()
	{
		Initialized();
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	private void Initialized()
	{
		theBestKillRound_UILabel.text = PlayerInformation.TheBestKillsARound.ToString();
		totalKill_UILabel.text = PlayerInformation.TotalKillsCount.ToString();
		theBestScoreRound_UILabel.text = PlayerInformation.TheBestScore.ToString();

		levelName_UILabel.text=StarsSystem.GetLevelSpriteName(PlayerInformation.MyStars);
		levelTexture_UISprite.spriteName = StarsSystem.GetLevelSpriteName(PlayerInformation.MyStars);

		if(PlayerInformation.MyStars<42)
		{
			threeStars_GO.SetActive(true);
			starsN_GO.SetActive(false);

			int nowCalculatedStars=StarsSystem.CalculateNowLevelStars(PlayerInformation.MyStars);

			for(int i=0;i<stars_UISprites.Length;i++)
			{
				// Example: a count of 2 lights indices 0 and 1 with Star1 and sets the rest to
				// Star2, while a count of 0 lights none.
				if(i<=nowCalculatedStars-1)
				{
					stars_UISprites[i].spriteName="Star1";

				}else
				{
					stars_UISprites[i].spriteName="Star2";
				}
			}

		}else//42以上的
		{
			threeStars_GO.SetActive(false);
			starsN_GO.SetActive(true);

			starsCount_UILabel.text=StarsSystem.CalculateNowLevelStars(PlayerInformation.MyStars).ToString();
		}
	}
}
