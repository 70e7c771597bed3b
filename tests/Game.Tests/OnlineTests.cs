/*
 * Drives the game through Run scripts made of steps such as wait, click and background, either
 * against a local Server or after Server.Stopped. It then checks the text dump in run.Screen, the
 * call log in run.Log and the static PlayerInformation values. Every test builds its own Run.
 * Restart starts again on the same saved preferences, so a second Run sees what the first one
 * stored. Rows given to Server.Post only show once the game asks the server again.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>JOBS.md 13 to 17: online boards, free gift, share and rate, tutorial, win menu.</summary>
    public class OnlineTests
    {
        [Fact]
        public void BoardsShowTheServersTopWithTheOwnRowAndACooldown()
        {
            using (Server server = new Server())
            {
                // Bob's 500 is the only posted score, so Ace's own row is expected at rank 2.
                // Bob's level 12, plane 3 and country come back as the sprite names asserted
                // below.
                server.Post("method", "GetTodayBest100", "id", "bob", "name", "Bob", "level", "12", "country", "Japan", "score", "500", "plane", "3");
                Run run = new Run();
                PlayerInformation.MyName = "Ace";
                run.Do("wait 0.2", "click GameLeaderboardMenu.OpenMenu", "wait 0.2");
                string screen = run.Screen;
                Assert.Contains("Today/List/Rows/LeaderboardRow(Clone)/name_UILabel = Bob", screen);
                Assert.Contains("Today/List/Rows/LeaderboardRow(Clone)/country_UISprite = Japan", screen);
                Assert.Contains("Today/List/Rows/LeaderboardRow(Clone)/level_UISprite = Silver_3", screen);
                Assert.Contains("Today/List/Rows/LeaderboardRow(Clone)/plane_UISprite = Plane04_Transparent_UI", screen);
                Assert.Contains("Today/List/Rows/LeaderboardRow(Clone)/Background = RowBackground (tint 1.00 1.00 0.22)", screen);
                Assert.Contains("Today/Mine/ranking_UILabel = 2", screen);
                Assert.Contains("Today/Mine/name_UILabel = Ace", screen);

                // Cid's 900 is posted now, but the next tab switch comes within the board's
                // cooldown. The list fetched earlier, without Cid, must still show.
                server.Post("method", "GetTodayBest100", "id", "cid", "name", "Cid", "level", "1", "country", "China", "score", "900", "plane", "1");
                run.Do("click GameLeaderboardMenu.OpenTheBestTotal", "wait 0.2", "click GameLeaderboardMenu.OpenTheBestToday", "wait 0.2");
                Assert.DoesNotContain("name_UILabel = Cid", run.Screen);
                // After 30 seconds the same switch fetches again: Cid appears and Ace drops to
                // rank 3, behind 900 and 500.
                run.Do("wait 30", "click GameLeaderboardMenu.OpenTheBestTotal", "click GameLeaderboardMenu.OpenTheBestToday", "wait 0.2");
                Assert.Contains("name_UILabel = Cid", run.Screen);
                Assert.Contains("Today/Mine/ranking_UILabel = 3", run.Screen);

                // The person panel reads these statics when it opens. 44 stars are expected to
                // show as Diamond_1 with a ManyStars count of 2 and no ThreeStars display.
                PlayerInformation.TheBestKillsARound = 4;
                PlayerInformation.MyStars = 44;
                run.Do("click GameLeaderboardMenu.OpenPersonInfo");
                screen = run.Screen;
                Assert.Contains("PersonInfo/theBestKillRound_UILabel = 4", screen);
                Assert.Contains("PersonInfo/levelTexture_UISprite = Diamond_1", screen);
                Assert.Contains("PersonInfo/ManyStars/Count = 2", screen);
                Assert.DoesNotContain("ThreeStars", screen);
            }
        }

        [Fact]
        public void BoardsStayEmptyWithoutTheServer()
        {
            // With no server, both boards must open and switch with no rows. No log line may start
            // with a System. type name, which is how an exception's text would begin.
            Server.Stopped();
            Run run = new Run();
            run.Do("wait 0.2", "click GameLeaderboardMenu.OpenMenu", "wait 0.5", "click GameLeaderboardMenu.OpenTheBestTotal", "wait 0.5");
            Assert.DoesNotContain("LeaderboardRow", run.Screen);
            Assert.DoesNotContain(run.Log, l => l.StartsWith("System."));
        }

        [Fact]
        public void FreeGiftCountsDownFromTheLastGiftAndPays()
        {
            Server.Stopped();
            Run offline = new Run();
            // With the Unity video marked not ready, the WatchVideo offer is still expected. The
            // gift countdown reads Connecting... while no network time is known.
            offline.Get<AD>().unityVideoReady = false;
            offline.Do("click GameOverLeaderboardMenu.OpenMenu", "wait 0.5");
            Assert.Contains("FreeGiftWaiting/Countdown = Connecting...", offline.Screen);
            Assert.Contains("GameOverLeaderboardMenu/WatchVideo = WatchVideo", offline.Screen);

            using (new Server())
            {
                Run run = new Run();
                // A fresh profile has no recent gift, so once network time arrives within 1.5
                // seconds the FreeGift button replaces the countdown.
                run.Do("click GameOverLeaderboardMenu.OpenMenu", "wait 1.5");
                Assert.Contains("GameOverLeaderboardMenu/FreeGift = FreeGift", run.Screen);
                run.Do("click GameOverLeaderboardMenu.GetFreeGift", "click GameGiftMenu.OpenMenu", "click GameGiftMenu.GetGift");
                // The gift pays a sum from 800 to 1499, and the gift menu's Count label shows
                // exactly that sum with a plus sign.
                Assert.InRange(PlayerInformation.Money, 800, 1499);
                Assert.Contains("GameGiftMenu/Count = +" + PlayerInformation.Money, run.Screen);
                // Back is held back after paying: it is absent at once and present after wait 1.
                Assert.DoesNotContain("GameGiftMenu/Back", run.Screen);
                run.Do("wait 1");
                Assert.Contains("GameGiftMenu/Back = Back", run.Screen);
                run.Do("click GameGiftMenu.CloseMenu", "wait 2");
                // The cooldown is three hours. Two seconds after closing, the countdown reads
                // 3:00:00 or 2:59:5x, depending on rounding.
                Assert.Matches(@"FreeGiftWaiting/Countdown = (3:00:00|2:59:5\d)", run.Screen);
                // Claiming writes a new last-gift time over the stored default.
                Assert.NotEqual("01/01/2016 00:00:00", PlayerPrefs.GetString("TheLastGotFreeGiftDateTime"));

                // A restart reads the saved time, so the countdown carries on instead of offering
                // the gift again.
                Run again = run.Restart();
                again.Do("click GameOverLeaderboardMenu.OpenMenu", "wait 1.5");
                Assert.Matches(@"FreeGiftWaiting/Countdown = (3:00:00|2:59:\d\d)", again.Screen);
                Server.Stopped();
                // Coming back after 600 seconds in the background asks for network time again.
                // With the server stopped, the countdown falls back to Connecting...
                again.Do("background 600", "wait 0.5");
                Assert.Contains("FreeGiftWaiting/Countdown = Connecting...", again.Screen);
            }

            using (new Server())
            {
                Run soon = new Run();
                // The last gift is set to 10800 - 20 seconds ago, leaving 20 seconds of the
                // three-hour cooldown. After wait 25 the gift can be claimed.
                PlayerInformation.theLastGotFreeGiftDateTime = System.DateTime.Now.AddSeconds(20 - 10800).ToString();
                soon.Do("click GameOverLeaderboardMenu.OpenMenu", "wait 25", "click GameOverLeaderboardMenu.GetFreeGift");
                // The claim stores the time of claiming, which must lie at least 24 of the 25
                // waited seconds after the timer's lastGotDateTime.
                Assert.True(TimeTools.StringToDateTime(PlayerInformation.theLastGotFreeGiftDateTime) >= soon.Get<FreeGiftTimer>().lastGotDateTime.AddSeconds(24));
            }
        }

        [Fact]
        public void ShareAndRatePayOnceAndEveryTenthPlayOffersRating()
        {
            Server.Stopped();
            Run run = new Run();
            // Two open-and-close rounds of Share leave 2000 coins in total.
            run.Do("click ShareMenu.OpenMenu", "click ShareMenu.CloseMenu", "click ShareMenu.OpenMenu", "click ShareMenu.CloseMenu");
            Assert.Equal(2000, PlayerInformation.Money);
            // A PlayCount of 9 makes this match the tenth play. After its 1.1-second delay,
            // LevelMenu shows ContinueToRate instead of Continue.
            PlayerInformation.PlayCount = 9;
            run.Do("click GameManager.GameStart", "wait 1", "click GameManager.GameOver", "click RankingMenu.CloseMenu", "click LevelMenu.OpenMenu", "wait 1.1");
            Assert.Contains("LevelMenu/ContinueToRate = TapToContinue", run.Screen);
            Assert.DoesNotContain("LevelMenu/Continue =", run.Screen);
            run.Do("click RateWindow.OpenMenu", "click RateWindow.Rate", "click RateWindow.OpenMenu", "click RateWindow.Rate");
            // Each Rate click opens the store page, so the call is logged twice. Money still rises
            // by 2000 only once; the band up to 4099 leaves room for coins from the short match.
            Assert.Equal(2, run.Log.FindAll(l => l == "Application.OpenURL: market://details?id=com.example.planesbattle").Count);
            Assert.True(PlayerInformation.Money >= 4000 && PlayerInformation.Money < 4100);
            // At the 20th play, with the rating already given, the plain Continue button shows.
            PlayerInformation.PlayCount = 19;
            run.Do("click LevelMenu.CloseMenu", "click GameManager.ResetGame", "click GameManager.GameStart", "wait 1", "click GameManager.GameOver",
                   "click RankingMenu.CloseMenu", "click LevelMenu.OpenMenu", "wait 1.1");
            Assert.Contains("LevelMenu/Continue = TapToContinue", run.Screen);
        }

        [Fact]
        public void TutorialStepsShowWithTimeStoppedAndFinishOnce()
        {
            Server.Stopped();
            Run run = new Run(language: "Chinese");
            run.Do("click GameTutorial.CheckTutorialWasFinished");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("GameTutorial/Tutorial_cn_1 = Tutorial_cn_1", run.Screen);
            Assert.DoesNotContain("Tutorial_cn_1/End", run.Screen);
            // The End button appears after 1.1 seconds even with Time.timeScale at 0, so that
            // delay cannot be running on scaled game time.
            run.Do("wait 1.1");
            Assert.Contains("Tutorial_cn_1/End = Next", run.Screen);
            run.Do("click Tutorial.CloseTutorial");
            Assert.Contains("GameTutorial/Tutorial_cn_2 = Tutorial_cn_2", run.Screen);
            Assert.Equal(0f, Time.timeScale);
            // Three closes in total step through the tutorial. The last one restores time scale 1
            // and marks the tutorial as finished.
            run.Do("click Tutorial.CloseTutorial", "click Tutorial.CloseTutorial");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("Tutorial_cn", run.Screen);
            Assert.True(PlayerInformation.wasTutorialFinished);

            Run again = run.Restart(language: "Chinese");
            // After a restart the finished flag is read back, so the check neither shows a step
            // nor stops time.
            again.Do("click GameTutorial.CheckTutorialWasFinished");
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("Tutorial_cn", again.Screen);
        }

        [Fact]
        public void WinMenuRunsItsTimedSequence()
        {
            Server.Stopped();
            Run run = new Run();
            PlayerInformation.Money = 321;
            // Times count from OpenMenu: no Win title at 2.8 s, then title and sound by 3.3 s,
            // coins by 5.1 s with the buttons still hidden, the player's 321 coins by 5.4 s, and
            // the buttons by 6.2 s.
            run.Do("click GameWinMenu.OpenMenu", "wait 2.8");
            Assert.DoesNotContain("GameWinMenu/Win", run.Screen);
            run.Do("wait 0.5");
            Assert.Contains("GameWinMenu/Win/Title_en = Win_en", run.Screen);
            Assert.Contains("sound  audioClip", run.Screen);
            run.Do("wait 1.8");
            Assert.Contains("GameWinMenu/AddMoney = Coins", run.Screen);
            Assert.DoesNotContain("GameWinMenu/Buttons", run.Screen);
            run.Do("wait 0.3");
            Assert.Contains("GameWinMenu/PlayerMoney = 321", run.Screen);
            run.Do("wait 0.8");
            Assert.Contains("GameWinMenu/Buttons = Buttons", run.Screen);
        }
    }
}
