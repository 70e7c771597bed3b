/*
 * Plays whole matches through Run and its command session. The tests cover matchmaking with and
 * without the score server, touch controls, opponent AI, pause, the end screen with its rewards
 * and saved records, and a return from the background. Match starts a game and lets it settle for
 * 0.2 s. Me and Opponents read the player's car and the AI cars from the game's statics, and
 * OpponentScores sums AI scores to show opponents progressing. Tests freeze cars with
 * CombatTests.Hold and read private AI state through Scene.GetField, and several checks depend on
 * the exact wait lengths.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>JOBS.md 3, 4, 5, 9, 10 and 18: a match from start to results.</summary>
    public class MatchTests
    {
        static Run Match()
        {
            Run run = new Run();
            run.Do("click GameManager.GameStart", "wait 0.2");
            return run;
        }

        static Car Me() { return Object.FindObjectOfType<PlayerCreater>().nowCar; }

        /// <summary>
        /// Unlike the CombatTests helper, this keeps cars marked beDestroy and drops only missing
        /// objects.
        /// </summary>
        static List<Car> Opponents() { return GameResetSystem.cars.FindAll(c => c && c.isAI); }

        static int OpponentScores()
        {
            int total = 0;
            // Sums over all AI player infos, including AI players with no car in play (there are
            // 19 or more infos but at most a few cars), so it can rise with no opponent nearby.
            foreach (PlayerInfo p in PlayerManageSystem.playerInfos) if (p.isAI) total += p.score;
            return total;
        }

        [Fact]
        public void StartingAMatchBringsOpponentsFromTheServer()
        {
            using (new Server())
            {
                Run run = new Run();
                run.Do("click GameManager.GameStart");
                // Matching shows right after the click, before time passes. After 0.2 s the match
                // has started with 20 players, the opponents named by the server.
                Assert.Contains("Matching/Text = Matching", run.Screen);
                run.Do("wait 0.2");
                Assert.Equal(GameState.Start, GameManager.gameState);
                Assert.Equal(20, PlayerManageSystem.playerInfos.Count);
                Assert.All(PlayerManageSystem.playerInfos.FindAll(p => p.isAI), p => Assert.StartsWith("Pilot", p.name));
                string screen = run.Screen;
                Assert.Contains("nowScore_UILabel = 0/10000", screen);
                Assert.Contains("myBestScore_UILabel = 0", screen);
                Assert.Contains("Stars/Label = 0/100 Get 0", screen);
                Vector3 at = Me().transform.position;
                Assert.Equal("Player", Me().tag);
                Assert.InRange(at.x, 670, 3330);
                Assert.InRange(at.z, 360, 3460);

                // Opponent scores rise within 3.1 s and some AI has a kill within the next 7 s,
                // with no action from the player.
                int scores = OpponentScores();
                run.Do("wait 3.1");
                Assert.True(OpponentScores() > scores);
                Assert.Contains("music  gameBGM", run.Screen);
                run.Do("wait 7");
                Assert.Contains(PlayerManageSystem.playerInfos, p => p.isAI && p.kill > 0);
            }
        }

        [Fact]
        public void WithoutTheServerNineteenLocalOpponents()
        {
            Server.Stopped();
            Match();
            Assert.Equal(GameState.Start, GameManager.gameState);
            List<PlayerInfo> opponents = PlayerManageSystem.playerInfos.FindAll(p => p.isAI);
            // Without the server, 19 local opponents fill the match, which with the player makes
            // the same 20 players as with the server.
            Assert.Equal(19, opponents.Count);
            Assert.All(opponents, p => Assert.StartsWith("AI", p.name));
        }

        [Fact]
        public void TouchesSteerFireAndBoost()
        {
            Server.Stopped();
            Run run = Match();
            // Neither opponents nor exp points come, so only the player's controls act on the car.
            run.Get<CarCreater>().Reset();
            run.Get<ExpCreater>().Reset();
            foreach (ExpLightPoint point in Object.FindObjectsOfType<ExpLightPoint>()) point.gameObject.SetActive(false);
            Assert.Equal(0f, Me().transform.eulerAngles.y, 1);
            run.Do("touch 0 began 200 150");
            // The touch point converted through the UI camera must match the joystick knob's
            // position within 0.01, so the stick centres where the finger lands.
            Vector3 touched = run.Scene.UICamera.ScreenToWorldPoint(new Vector3(200, 150, 0));
            Assert.True(Vector3.Distance(touched, run.Get<Joystick>().joystick_Texture1.position) < 0.01f);
            // Dragging 120 px right and holding for 1 s turns the car to roughly 90 degrees.
            run.Do("touch 0 moved 320 150", "wait 1", "touch 0 ended 320 150");
            Assert.InRange(Me().transform.eulerAngles.y, 80f, 100f);

            Weapon weapon = Me().fireControlSystem.weapon;
            // Holding fire for 2 s spends some of the 20 rounds, leaving 1 to 15. After 4.5 s in
            // all the weapon is reloading, and 3 s after release it is full at 20.
            run.Do("touch 1 began 1036 144", "wait 2");
            Assert.InRange(weapon.ammunitionQuantity, 1, 15);
            Assert.Contains("Ammo/AmmoIcon(Clone) = Bullet (x" + weapon.ammunitionQuantity + ")", run.Screen);
            run.Do("wait 2.5");
            Assert.True(weapon.reloading);
            Assert.Contains("Reload/Bar = Reloading", run.Screen);
            run.Do("touch 1 ended 1036 144", "wait 3");
            Assert.Equal(20, weapon.ammunitionQuantity);

            // The turbo touch at (1180, 270) brings speed to exactly 80 after 1 s, with the button
            // label starting Turbo (0.5. After another 1.2 s the button is drawn at half alpha. 5
            // s after release the label is plain Turbo and speed is at most 41.
            run.Do("touch 2 began 1180 270", "wait 1");
            Assert.Equal(80f, Me().GetComponent<Rigidbody>().velocity.magnitude, 0);
            Assert.Contains("TurboButton = Turbo (0.5", run.Screen);
            run.Do("wait 1.2");
            Assert.Contains("(alpha 0.50)", run.Screen);
            run.Do("touch 2 ended 1180 270", "wait 5");
            // Carriage returns are stripped so the newline check works whatever line ending the
            // screen uses.
            Assert.Contains("TurboButton = Turbo\n", run.Screen.Replace("\r", ""));
            Assert.True(Me().GetComponent<Rigidbody>().velocity.magnitude <= 41f);

            // A downward drag ended by cancel, then a new finger id 3 at the stick centre, leaves
            // the car at about 180 degrees, and finger 3 can then steer it back to 90.
            run.Do("touch 0 began 200 150", "touch 0 moved 200 30", "touch 0 canceled 200 30", "touch 3 began 200 150", "wait 1");
            Assert.InRange(Me().transform.eulerAngles.y, 170f, 190f);
            run.Do("touch 3 moved 320 150", "wait 1", "touch 3 ended 320 150");
            Assert.InRange(Me().transform.eulerAngles.y, 80f, 100f);
        }

        [Fact]
        public void OpponentsComeNearTakeTasksFightAndLeave()
        {
            Server.Stopped();
            Run run = Match();
            while (Opponents().Count == 0) run.Do("wait 0.2");
            Car taker = Opponents()[0];
            // Its exp is below the next level's threshold 10 << (nowLv - 1): 10 at level 1, 20 at
            // level 2.
            Assert.True((int)Scene.GetField(taker, "nowExp") < 10 << (taker.nowLv - 1));
            GameObject heart = run.Get<WeaponsAndItemsDepot>().GetHeart();
            // A heart 150 units ahead becomes the opponent's current task within 1.5 s. Once it is
            // destroyed, a new heart at the same spot is taken up as the new task.
            heart.transform.position = taker.transform.position + taker.transform.forward * 150f;
            run.Do("wait 1.5");
            Assert.Same(heart.transform, ((Task)Scene.GetField(taker.GetComponent<AIBrain>(), "nowTask")).target);
            Object.Destroy(heart);
            run.Do("wait 0.5");
            heart = run.Get<WeaponsAndItemsDepot>().GetHeart();
            heart.transform.position = taker.transform.position + taker.transform.forward * 150f;
            run.Do("wait 1.5");
            Assert.Same(heart.transform, ((Task)Scene.GetField(taker.GetComponent<AIBrain>(), "nowTask")).target);

            // After 15 s there are between 1 and 4 opponents, all within 700 units of the camera,
            // and at least one has fired or is reloading.
            run.Do("wait 15");
            List<Car> opponents = Opponents();
            Assert.InRange(opponents.Count, 1, 4);
            Transform camera = run.Get<GameCamera>().transform;
            Assert.All(opponents, c => Assert.True(Vector3.Distance(c.transform.position, camera.position) < 700f));
            Assert.Contains(Opponents(), c => c.fireControlSystem.weapon.ammunitionQuantity < 20 || c.fireControlSystem.weapon.reloading);

            // One opponent moved 800 units from the camera, beyond that range, is gone from cars
            // within 1.2 s.
            Car far = Opponents()[0];
            far.transform.position = camera.position + new Vector3(800, 0, 0);
            run.Do("wait 1.2");
            Assert.DoesNotContain(far, GameResetSystem.cars);
        }

        [Fact]
        public void OpponentsSteerAtTheirTargetAndFleeFromTheirEnemies()
        {
            Server.Stopped();
            Run run = Match();
            // The player is frozen first, so the positions set relative to it stay fixed.
            CombatTests.Hold(Me());
            // Every half second, each opponent that has arrived is frozen and lined up 450 units
            // along x, 60 apart in z, until four have come.
            while (Opponents().Count < 4)
            {
                run.Do("wait 0.5");
                for (int i = 0; i < Opponents().Count; i++)
                {
                    CombatTests.Hold(Opponents()[i]);
                    Opponents()[i].transform.position = Me().transform.position + new Vector3(450, 0, 60 * i);
                }
            }
            // The runner is an opponent with no task. Cancelling its RequestTask invokes keeps it
            // without one during the checks.
            Car runner = Opponents().Find(c => Scene.GetField(c.GetComponent<AIBrain>(), "nowTask") == null);
            AIBrain brain = runner.GetComponent<AIBrain>();
            brain.CancelInvoke("RequestTask");
            // others holds the player and the other three opponents, since cars includes the
            // player, as the count of 5 below shows.
            List<Car> others = GameResetSystem.cars.FindAll(c => c != runner);
            Vector3 at = runner.transform.position = Me().transform.position + new Vector3(0, 0, 200);
            // For near 0, 2 and 4, the first near cars of others are set close, 60 along x, and
            // the rest far behind. With near 2 the third car goes 400 behind in z. The runner is
            // then made to flee, and its runAwayPoint must lie exactly 100 away, at negative x
            // whenever an enemy is close. near 1 puts one car 50 units ahead of the runner and the
            // rest 520 or more behind, then leaves the loop with that layout for the attack check.
            foreach (int near in new[] { 0, 2, 4, 1 })
            {
                for (int i = 0; i < others.Count; i++)
                    others[i].transform.position = at + (i >= near ? new Vector3(0, 0, (near == 1 ? -520 : -380) - 10 * i) : near == 1 ? runner.transform.forward * 50f : new Vector3(60, 0, 30 * i));
                run.Do("wait 2.1");
                // Still five cars: the wait has neither removed nor added one.
                Assert.Equal(5, GameResetSystem.cars.Count);
                if (near == 1) break;
                while ((AIState)Scene.GetField(brain, "aiState") != AIState.RunAway) brain.BeHit();
                Vector3 away = ((Transform)Scene.GetField(brain, "runAwayPoint")).position - at;
                Assert.Equal(100f, away.magnitude, 0);
                Assert.True(near == 0 || away.x < 0);
            }

            // Firing at the one enemy ahead, then running away: the turbo comes on.
            brain.enabled = true;
            while ((AIState)Scene.GetField(brain, "aiState") != AIState.Attack || (Car)Scene.GetField(brain, "targetEnemy") != others[0]) brain.BeHit();
            // The brain, disabled by Hold, is on again. Hits are repeated until it attacks
            // others[0], the car 50 units ahead, then until it runs away.
            run.Do("wait 0.1");
            while ((AIState)Scene.GetField(brain, "aiState") != AIState.RunAway) brain.BeHit();
            run.Do("wait 0.1");
            Assert.True(runner.GetComponent<Turbo>().isUsing);

            // Held 45 degrees off a target 300 away, the plane still comes nearer.
            brain.CancelInvoke();
            // CancelInvoke drops every pending invoke of the brain and the brain is disabled, so
            // during the 5 s only AIPlaneControl, turned on with plane control, steers the runner.
            brain.enabled = false;
            AIPlaneControl steering = runner.GetComponent<AIPlaneControl>();
            steering.enabled = runner.planeController.enabled = true;
            steering.angleOffset = 45;
            Transform goal = new GameObject("goal").transform;
            goal.position = runner.transform.position + runner.transform.right * 300f;
            steering.SetTarget(goal);
            run.Do("wait 5");
            Assert.True(Vector3.Distance(goal.position, runner.transform.position) < 150f);
        }

        [Fact]
        public void PauseStopsTimeAndResumeGoesOn()
        {
            Server.Stopped();
            Run run = Match();
            run.Get<CarCreater>().Reset();
            // Pausing keeps the car exactly still for 2 s and swaps the playing menu for the
            // resume menu; 1 s after resuming it has moved.
            run.Do("click GameManager.GamePause");
            Vector3 at = Me().transform.position;
            run.Do("wait 2");
            Assert.Equal(GameState.Pause, GameManager.gameState);
            Assert.Equal(at, Me().transform.position);
            Assert.Contains("ResumeMenu/Resume = Resume", run.Screen);
            Assert.DoesNotContain("GamePlayingMenu", run.Screen);
            run.Do("click GameManager.GameResume", "wait 1");
            Assert.Equal(GameState.Start, GameManager.gameState);
            Assert.NotEqual(at, Me().transform.position);
            Assert.DoesNotContain("ResumeMenu", run.Screen);

            // Time run on a recording key during a pause brings no flood of exp points after it.
            // No opponent comes and the points in play are hidden, so the car lives and picks none up.
            foreach (ExpLightPoint point in Object.FindObjectsOfType<ExpLightPoint>()) point.gameObject.SetActive(false);
            run.Do("click GameManager.GamePause", "key Alpha5", "wait 40", "click GameManager.GameResume", "wait 0.1");
            Assert.InRange(GameResetSystem.GetExpLightPointCheckInCount(), 1, 201);
        }

        [Fact]
        public void DestroyedCarEndsTheMatchWithRewardsAndSavedRecords()
        {
            Server.Stopped();
            Run run = Match();
            run.Do("wait 20");
            // kill is set to 3 just before the death, so the reward and records include three
            // kills.
            PlayerInfo mine = PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID);
            mine.kill = 3;
            int total = mine.totalScore;
            float combo = run.Get<HitsComboSystem>().hitsComboScore;
            // Money is 10% of the total score rounded down, plus 5 per kill, plus the hit combo
            // score rounded down. Total 137 with combo 2.6 gives 13 + 15 + 2 = 30. Money must
            // equal this exactly, so a fresh prefs file starts with none.
            int reward = Mathf.FloorToInt(total * 0.1f) + 3 * 5 + Mathf.FloorToInt(combo);
            // 100 damage from an opponent ends the match at once: the state is End with no wait.
            Me().BeHit(100, Opponents()[0].id);
            Assert.Equal(GameState.End, GameManager.gameState);
            Assert.Equal(reward, PlayerInformation.Money);

            // After 4 s the ranking menu shows score, money and NewBest. The saved records show
            // the total as both best and today's best, three kills and one play.
            run.Do("wait 4");
            string screen = run.Screen;
            Assert.Contains("RankingMenu/score_UILabel = " + total, screen);
            Assert.Contains("RankingMenu/money_UILabel = " + reward, screen);
            Assert.Contains("RankingMenu/NewBest = NewBest", screen);
            Assert.Equal(total, PlayerInformation.TheBestScore);
            Assert.Equal(total, PlayerInformation.TodayBestScore);
            Assert.Equal(3, PlayerInformation.TheBestKillsARound);
            Assert.Equal(3, PlayerInformation.TotalKillsCount);
            Assert.Equal(1, PlayerInformation.PlayCount);
            Assert.Equal(total / 2f, PlayerInformation.AverageScore, 1);

            // The level menu names Bronze III and the game-over leaderboard lists all 20 players.
            // Reset returns to StandBy with the new best, menu music and no cars.
            run.Do("click RankingMenu.CloseMenu", "click LevelMenu.OpenMenu", "wait 2");
            Assert.Contains("LevelMenu/LevelName = Bronze III", run.Screen);
            Assert.Contains("Messages/Message1/Label = Great Job!", run.Screen);
            run.Do("click LevelMenu.CloseMenu", "click GameOverLeaderboardMenu.OpenMenu");
            Assert.Equal(20, run.Scene.Obj("UI Root/GameOverLeaderboardMenu/Rows").transform.childCount);
            run.Do("click GameOverLeaderboardMenu.CloseMenu", "click GameManager.ResetGame", "wait 2");
            Assert.Equal(GameState.StandBy, GameManager.gameState);
            Assert.Contains("GameMainMenu/BestScore = " + total + "/10000", run.Screen);
            Assert.Contains("music  menuBGM", run.Screen);
            Assert.Empty(GameResetSystem.cars);
        }

        [Fact]
        public void BackFromTheBackgroundTheMatchCatchesUp()
        {
            Server.Stopped();
            Run run = Match();
            run.Do("wait 10");
            int scores = OpponentScores();
            Car opponent = Opponents()[0];
            Vector3 opponentAt = opponent.transform.position;
            Vector3 at = Me().transform.position, ahead = Me().transform.forward;
            int hp = Me().nowHp;
            // 30 s pass in the background at once. Opponent scores and positions change, the
            // player's car moves along its old forward unless it is at a move limit, and its hp
            // doesn't rise.
            run.Do("background 30");
            Assert.True(OpponentScores() > scores);
            Assert.NotEqual(opponentAt, opponent.transform.position);
            Vector3 moved = Me().transform.position - at;
            Assert.True(Vector3.Dot(moved, ahead) > 0f || Me().planeController.isMoveUpLimit || Me().planeController.isMoveRightLimit);
            Assert.True(Me().nowHp <= hp);
        }
    }
}
