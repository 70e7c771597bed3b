/*
 * Checks saved player data, the score board and the AI task list by calling their static and
 * component methods directly, without Run scripts. Fresh.Start clears the saved state and returns
 * the path of the preferences file. Setting UNITY_PLAYERPREFS points the game at a given
 * preferences file.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SavedDataTests
    {
        [Fact]
        public void ProgressRoundTripsThroughTheSaveFileEncoded()
        {
            string prefs = Fresh.Start();

            PlayerInformation.Money = 1234;
            PlayerPrefs.SetString("OwnPlanes", DataEncryption.Encryption("101", "OwnPlanes"));
            // Money is stored encoded, so the plain 1234 never appears in the file.
            Assert.DoesNotContain("1234", System.IO.File.ReadAllText(prefs));

            Fresh.Start();
            Assert.Equal(0, PlayerInformation.Money);
            // Pointing the preferences back at the first file brings its values back.
            System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            Assert.Equal(1234, PlayerInformation.Money);
            // The stored "101" reads back padded with zeros to seven places. BuyCar(3) then sets
            // place 3, giving "1011000".
            Assert.Equal("1010000", PlayerInformation.OwnPlanes);
            Assert.Equal(0, PlayerInformation.UsingCarIndex);
            PlayerInformation.BuyCar(3);
            Assert.Equal("1011000", PlayerInformation.OwnPlanes);
        }

        [Fact]
        public void EncodingIsReversibleByItsKeyAndLeavesPlainTextAlone()
        {
            string encoded = DataEncryption.Encryption(5000, "Money");
            Assert.NotEqual("5000", encoded);
            Assert.Equal("5000", DataEncryption.Decode(encoded, "Money"));
            // Decoding with another key gives a different text. Empty and unencoded values come
            // back unchanged.
            Assert.NotEqual("5000", DataEncryption.Decode(encoded, "MyStars"));
            Assert.Equal("", DataEncryption.Decode("", "Money"));
            Assert.Equal("0", DataEncryption.Decode("0", "TheBestScore"));
        }

        [Fact]
        public void NetworkIdWithASlashIsCleared()
        {
            Fresh.Start();
            // An ID that contains a slash is stored as empty. A valid ID is also saved under the
            // NetworkID key.
            PlayerInformation.SetPlayerNetworkID("abc/1");
            Assert.Equal(string.Empty, PlayerInformation.GetPlayerNetworkID());
            PlayerInformation.SetPlayerNetworkID("abc1");
            Assert.Equal("abc1", PlayerInformation.GetPlayerNetworkID());
            Assert.Equal("abc1", PlayerPrefs.GetString("NetworkID"));
        }
    }

    public class RankingTests
    {
        static PlayerInfo Player(int id, int score)
        {
            // Only id 0 gets false as the first argument, and both score arguments get the same
            // value.
            return new PlayerInfo(id != 0, id, "P" + id, "China", 0, score, score, PlayerCharacter.Common, 0, false, AIFeature.Normal);
        }

        static int[] Ids()
        {
            List<int> ids = new List<int>();
            foreach (RankingInfo r in ScoresRankingSystem.rankingInfos) ids.Add(r.id);
            return ids.ToArray();
        }

        [Fact]
        public void BoardStaysSortedAsScoresAreSubmitted()
        {
            Fresh.Start();
            // Sorted by score, 30, 20 and 10 give the order 0, 2, 1.
            ScoresRankingSystem.Initialized(new List<PlayerInfo> { Player(0, 30), Player(1, 10), Player(2, 20) });
            Assert.Equal(new[] { 0, 2, 1 }, Ids());

            // Resubmitting replaces a score: 1 now has 25 and moves above 2's 20.
            ScoresRankingSystem.SubmitScore(1, "P1", 25, 0);
            Assert.Equal(new[] { 0, 1, 2 }, Ids());

            // A lower score also replaces the old one, so 0 falls to the end with 0.
            ScoresRankingSystem.SubmitScore(0, "P0", 0, 0);
            Assert.Equal(new[] { 1, 2, 0 }, Ids());

            // The board keeps three entries here. 7 with 22 pushes 0 off, 8 with 21 pushes 2 off,
            // and 9's 5 is too low to enter.
            ScoresRankingSystem.SubmitScore(7, "P7", 22, 0);
            Assert.Equal(new[] { 1, 7, 2 }, Ids());
            ScoresRankingSystem.SubmitScore(8, "P8", 21, 0);
            Assert.Equal(new[] { 1, 7, 8 }, Ids());
            ScoresRankingSystem.SubmitScore(9, "P9", 5, 0);
            Assert.Equal(new[] { 1, 7, 8 }, Ids());

            // Rankings count from 1, and a player no longer listed gets 99.
            Assert.Equal(2, ScoresRankingSystem.GetRanking(7));
            Assert.Equal(99, ScoresRankingSystem.GetRanking(2));
        }
    }

    public class TaskTests
    {
        [Fact]
        public void TasksGoToTheNearestPlaneUntilFinishedOrTheirTargetIsGone()
        {
            Fresh.Start();
            AITaskSystem system = new GameObject("AITaskSystem").AddComponent<AITaskSystem>();
            Transform near = new GameObject("near").transform, far = new GameObject("far").transform;
            near.position = new Vector3(10, 0, 0);
            far.position = new Vector3(100, 0, 0);
            // With no tasks, a request returns null.
            Assert.Null(system.RequestTask(Vector3.zero));

            system.CreateTask(TaskType.Collect, far);
            system.CreateTask(TaskType.Collect, near);
            // The target at 10 wins over the one at 100. Asking again returns the same task, so a
            // request does not use it up.
            Task task = system.RequestTask(Vector3.zero);
            Assert.Same(near, task.target);
            Assert.Same(task, system.RequestTask(Vector3.zero));

            system.RemoveTask(task);
            Assert.Same(far, system.RequestTask(Vector3.zero).target);

            // Destroy takes effect at the end of a frame, so one frame must run before the task
            // with the lost target drops out.
            Object.Destroy(far.gameObject);
            EngineLoop.Run(EngineLoop.FrameTime);
            Assert.Null(system.RequestTask(Vector3.zero));
        }
    }
}
