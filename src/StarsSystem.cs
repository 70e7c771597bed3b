/*
 * Tracks match score toward star gains and maps star counts to rank sprite names and to the star
 * count within a rank. Initialized loads the saved star total, clears the counters and finds the
 * playing menu's gotStarsUI. GetScore then adds score, awards a star when the threshold for the
 * current star count is reached, and refreshes that UI. Each star also raises
 * PlayerInformation.MyStars and sets the score back to 0.
 */
using UnityEngine;

public class StarsSystem : MonoBehaviour
{
    public int nowScore;
    public int originStar;
    public int nowStar;
    public int gotStars;
    /// <summary>
    /// Looked up once by tag and then kept, so the GamePlayingMenu object must exist the first time
    /// Initialized runs.
    /// </summary>
    GotStarsUI gotStarsUI;

    public void Initialized()
    {
        originStar = PlayerInformation.MyStars;
        nowStar = originStar;
        nowScore = 0;
        gotStars = 0;

        if(!gotStarsUI)
        {
            gotStarsUI = GameObject.FindWithTag("GamePlayingMenu").GetComponent<GamePlayingMenu>().gotStarsUI;
        }
        gotStarsUI.UpdateScoreAndStar(0, GetNextLevelNeedScore(nowStar), 0);
    }

    public void GetScore(int score)
    {
        bool isStarGained = false;
        this.nowScore += score;
        // A call awards at most one star, and score past the threshold is dropped when GetStar
        // sets it to 0; at 0 stars, 90 then 50 points gives one star and a score of 0.
        isStarGained = CalculateStar();

        if (isStarGained)
        {
            GetStar();
        }
        
     
        gotStarsUI.UpdateScoreAndStar(this.nowScore, GetNextLevelNeedScore(nowStar), gotStars);
    }

    private void GetStar()
    {
        this.nowStar++;
        this.gotStars++;
        this.nowScore = 0;
        // The saved total rises with each star as it is gained.
        PlayerInformation.MyStars++;
    }

    private bool CalculateStar()
    {
        if (nowScore >= GetNextLevelNeedScore(this.nowStar))
            return true;
        else
            return false;
    }


    /// <summary>
    /// Thresholds step up every three stars, from 100 for 0 to 2 stars to 2000 for 42 and above; 7
    /// stars need 300.
    /// </summary>
    private int GetNextLevelNeedScore(int nowStar)
    {
        int needScore = 0;
        if (nowStar < 3)
        {
            needScore = 100;
        }

        else if (nowStar < 6)
        {
            needScore = 200;
        }

        else if (nowStar < 9)
        {
            needScore = 300;
        }

        else if (nowStar < 12)
        {
            needScore = 400;
        }

        else if (nowStar < 15)
        {
            needScore = 500;
        }

        else if (nowStar < 18)
        {
            needScore = 600;
        }

        else if (nowStar < 21)
        {
            needScore = 700;
        }

        else if (nowStar < 24)
        {
            needScore = 800;
        }

        else if (nowStar < 27)
        {
            needScore = 1000;
        }

        else if (nowStar < 30)
        {
            needScore = 1200;
        }

        else if (nowStar < 33)
        {
            needScore = 1400;
        }

        else if (nowStar < 36)
        {
            needScore = 1600;
        }

        else if (nowStar < 39)
        {
            needScore = 1800;
        }

        else if (nowStar < 42)
        {
            needScore = 1900;
        }

        else if (nowStar < 45)
        {
            needScore = 2000;
        }

        else if (nowStar >= 45)
        {
            needScore = 2000;
        }

        return needScore;
    }

    public static string GetLevelSpriteName(int nowStars)
    {
        // Each level spans three stars: 19 gives floor(18/3)+1 = 7, Gold_3, and 0 gives
        // floor(-1/3)+1 = 0.
        int levelInt = Mathf.FloorToInt((nowStars - 1) / 3f) + 1; // 當星星個數 / 3 , 再去 ceiling  , +1 若 18 = 6 。
        //15以上 星星的數量沒有存在意義了
        if(levelInt > 15)
        {
            levelInt = 15;
        }

        switch (levelInt)
        {
            case 1 :
                {
                    return "Bronze_3";
                }
            case 2 :
                {
                    return "Bronze_2";
                }
            case 3 :
                {
                    return "Bronze_1";
                }
            case 4 :
                {
                    return "Silver_3";
                }
            case 5 :
                {
                    return "Silver_2";
                }
            case 6 :
                {
                    return "Silver_1";
                }
            case 7 :
                {
                    return "Gold_3";
                }
            case 8 :
                {
                    return "Gold_2";
                }
            case 9 :
                {
                    return "Gold_1";
                }
            case 10:
                {
                    return "Platinum_3";
                }
            case 11:
                {
                    return "Platinum_2";
                }
            case 12:
                {
                    return "Platinum_1";
                }
            case 13:
                {
                    return "Diamond_3";
                }
            case 14:
                {
                    return "Diamond_2";
                }
            case 15:
                {
                    return "Diamond_1";
                }
            // Reached by 0 or negative star counts, which compute a level of 0 or less.
            default:
                {
                    return "Bronze_3";
                }

        }
    }

    public static int CalculateNowLevelStars(int nowStars)
    {

        //只是因為可以連續升3階段ㄇ科技點不會再增加了
        if (nowStars >= 43)
        {
            // From 43 stars on the result is nowStars - 42, so 44 gives 2.
            nowStars -= 42;
            return nowStars;
        }

        // Below 43, remainder 0 counts as a full 3, so 7 gives 1, 9 gives 3 and 0 gives 0.
        int starsInLevel = nowStars % 3;
        //留數 0 代表 這階段的3星
        if (nowStars != 0)
        {
            if (starsInLevel == 0)
            {
                starsInLevel = 3;
            }
        }
        else
        {
            starsInLevel = 0;
        }

        return starsInLevel;
    }
}
