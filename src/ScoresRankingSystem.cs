/*
 * Keeps a static leaderboard ordered by score, highest first, and moves a crown between cars when
 * the leader changes. Initialized copies the player infos and resubmits each one. SubmitScore
 * reinserts an entry through Sorting, then WhoIsFirst compares slot 0 with lastFirstID. Crown
 * changes find cars by id in GameResetSystem.cars, update CarUIs and, for cars that are not the
 * local player's, the Flag UI. GetRanking and GetScore search the array linearly.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A struct, so array slots hold copies, and shifting the board assigns whole entries.
/// </summary>
public struct RankingInfo
{
    public int id;
    public string name;
    public int score;
    public int usingPlaneIndex;
    
    public RankingInfo(int _id, string _name, int _score, int _usingPlaneIndex)
    {
        id = _id;
        name = _name;
        score = _score;
        usingPlaneIndex = _usingPlaneIndex;
    }
}

public class ScoresRankingSystem : MonoBehaviour
{
    /// <summary>
    /// Its length is fixed to the player count by Initialized; the other methods index it, so
    /// Initialized must run first.
    /// </summary>
    public static RankingInfo[] rankingInfos;

    private static int lastFirstID;

    public static void Initialized(List<PlayerInfo> playerInfos)
    {
        rankingInfos = new RankingInfo[playerInfos.Count];
        // No id is -1, so the first leader of each match is crowned.
        lastFirstID = -1;
        for(int i = 0 ; i < rankingInfos.Length ; i ++)
        {
            rankingInfos[i] = new RankingInfo(playerInfos[i].id, playerInfos[i].name, playerInfos[i].score, playerInfos[i].usingPlaneIndex);
        }

        // Resubmitting each copied entry moves higher scores toward slot 0, and each call also
        // runs the crown check.
        for (int i = 0; i < rankingInfos.Length; i++)
        {
            SubmitScore(rankingInfos[i].id, rankingInfos[i].name, rankingInfos[i].score, rankingInfos[i].usingPlaneIndex);
        }
    }

    public static void SubmitScore(int id, string name, int score, int usingPlaneIndex)
    {
        Sorting(id, name, score, usingPlaneIndex);
        WhoIsFirst();
    }

    private static void WhoIsFirst()
    {
        // Crowns change only when the leader's id changes; a new score for the same leader leaves
        // them as they are.
        if (rankingInfos[0].id != lastFirstID)
        {
            PutOnCrown(rankingInfos[0].id);
            // The crown is put on before the old one is taken off; when lastFirstID matches no
            // car, TakeOffCrown finds nothing and returns.
            TakeOffCrown(lastFirstID);
            lastFirstID = rankingInfos[0].id;
        }

    }

    private static void PutOnCrown(int id)
    {
        for (int i = 0; i < GameResetSystem.cars.Count; i++)
        {
            if (GameResetSystem.cars[i].id == id)
            {
                GameResetSystem.cars[i].GetComponent<CarUIs>().PutOnCrown();
                // The local player's car only gets the CarUIs crown; other cars also switch their
                // Flag UI to the crown flag.
                if (!PlayerManageSystem.IsMyID(GameResetSystem.cars[i].id))
                {
                    GameResetSystem.cars[i].GetComponent<Flag>().flagUI.ShowCrownFlag();
                }
                return;
            }
        }
    }

    private static void TakeOffCrown(int id)
    {
        for (int i = 0; i < GameResetSystem.cars.Count; i++)
        {
            if (GameResetSystem.cars[i].id == id)
            {
                GameResetSystem.cars[i].GetComponent<CarUIs>().TakeOffCrown();
                if (!PlayerManageSystem.IsMyID(GameResetSystem.cars[i].id))
                {
                    GameResetSystem.cars[i].GetComponent<Flag>().flagUI.ShowRealFlag();
                }
                return;
            }
        }
    }


    /// <summary>
    /// Finds the player's current slot (oldRank) and the first slot whose score is lower
    /// (newRank), then shifts entries to reinsert. Example: scores [50,30,10], id at slot 2 submits
    /// 40, giving newRank 1 and [50,40,30].
    /// </summary>
    private static void Sorting(int id, string name, int score, int usingPlaneIndex)
    {
        bool isRankFound = false;
        bool isListed = false;

        int i = 0;
        int oldRank = 0;
        int newRank = 0;
        bool scoreIsZero = false;

        // A score of 0 sends a listed entry to the last slot instead of reinserting it by value.
        if(score == 0)
            scoreIsZero = true;

        // One pass finds both the player's slot and the first lower score, and stops once both are
        // known.
        for (i = 0; i < rankingInfos.Length; i++)
        {
            if(!isListed)
                if (rankingInfos[i].id == id)
                {
                    isListed = true;
                    oldRank = i;
                }

            if (!isRankFound)
                if (score > rankingInfos[i].score)
                {
                    newRank = i;
                    isRankFound = true;
                }


            if (isListed && isRankFound)
                break;
        }

        // With no lower score, a listed player keeps its slot and a new id stays off the board.
        if (!isRankFound)
            newRank = isListed ? oldRank : rankingInfos.Length;

        //In
        if (isListed)
        {
            //Change scores
            if (!scoreIsZero)
            {
                // Shifts the entries between newRank and oldRank down by one. This assumes
                // newRank <= oldRank, so the score only goes up.
                for (i = oldRank; i >= newRank; i--)
                {
                    if (i == newRank)
                        rankingInfos[i]= new RankingInfo(id, name, score, usingPlaneIndex);
                    else
                        rankingInfos[i] = rankingInfos[i - 1];
                }
            }
            else
            {
                // Entries after oldRank move up one slot and the player goes last, so slot 0
                // submitting 0 into [50,30,10] gives [30,10,0].
                for (i = oldRank; i < rankingInfos.Length; i++)
                {
                    if (i != rankingInfos.Length - 1)
                    {
                        rankingInfos[i] = rankingInfos[i + 1];
                    }
                    else
                    {
                        rankingInfos[i] = new RankingInfo(id, name, score, usingPlaneIndex);
                    }
                }
            }
        }
        //New
        else if (!isListed)
        {
            
            Debug.Log("no same");
            // A new id shifts entries from newRank down and drops the last one; a new id scoring
            // 40 into [50,30,10] gives [50,40,30].
            for (i = (rankingInfos.Length -  1); i >= newRank; i--)
            {

                if (i == newRank)
                {
                    rankingInfos[i]= new RankingInfo(id, name, score, usingPlaneIndex);
                }
                else
                {
                    rankingInfos[i] = rankingInfos[i - 1];
                }
            }
        }
    }

    public static int GetRanking(int id)
    {
        for (int i = 0; i < rankingInfos.Length; i++)
        {
            if (rankingInfos[i].id == id)
            {
                return i + 1;
            }
        }
        // Ranks are 1-based, with slot 0 as rank 1; an id that is not on the board gets 99.
        return 99;
    }

    public static int GetScore(int id)
    {
        for (int i = 0; i < rankingInfos.Length; i++)
        {
            if (rankingInfos[i].id == id)
            {
                Debug.Log(rankingInfos[i].score);
                return rankingInfos[i].score;
            }
        }
        // An id that is not on the board reads as score 0.
        return 0;
    }

    /// <summary>
    /// Logs every entry's id, name and score between separator lines.
    /// </summary>
    private static void PrintMessage()
    {
        Debug.Log("---");
        for (int i = 0; i < rankingInfos.Length; i++)
        {
            Debug.Log(rankingInfos[i].id + "   " + rankingInfos[i].name + "   " + rankingInfos[i].score);
        }
        Debug.Log("---");
    }
}
