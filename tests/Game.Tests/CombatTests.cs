/*
 * Runs whole matches through the host's command session and checks combat, pickups, levelling,
 * combos, the live ranking and broadcasts. It reads the game's objects, private fields through
 * Scene.GetField, and the rendered screen text. Most tests point the game at a dead server with
 * Server.Stopped, start a match, and use Target to freeze the player's car with one opponent a set
 * distance ahead, so shots from the held fire button land. Hold stops a car's movement and, for
 * opponents, its AI, and MatchTests uses it too. The combo windows are checked just inside and
 * just past their limits.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>JOBS.md 6, 7 and 8: combat, growth and the live ranking, with the rules they rest on.</summary>
    public class CombatTests
    {
        static Car Me() { return Object.FindObjectOfType<PlayerCreater>().nowCar; }

        /// <summary>
        /// Only opponents still in play: the c test relies on the Object's bool conversion to drop
        /// missing cars, and beDestroy drops cars marked as killed, so after a kill index 0 is
        /// another live opponent.
        /// </summary>
        static List<Car> Opponents() { return GameResetSystem.cars.FindAll(c => c && c.isAI && !c.beDestroy); }

        /// <summary>A match with an opponent held still in front of the player's stopped car.</summary>
        static Car Target(Run run, float distance = 40f)
        {
            // Waits in 0.2 s steps until at least two opponents are live, because the first test
            // kills Opponents()[0] and then needs a second one.
            run.Do("click GameManager.GameStart", "wait 0.2");
            while (Opponents().Count < 2) run.Do("wait 0.2");
            Car target = Opponents()[0];
            Hold(Me());
            Hold(target);
            // Set after both cars are held, along the player's forward vector, so the shot line
            // from the stopped car runs at it; with distance 40 it sits 40 units ahead.
            target.transform.position = Me().transform.position + Me().transform.forward * distance;
            return target;
        }

        /// <summary>
        /// Freezes a car where it is. Player control is turned off and PoisonStop is called, AI
        /// cars lose both steering and brain, and the rigidbody's velocity is zeroed so no momentum
        /// carries the car on. Tests that want an opponent to act again turn AIBrain or
        /// AIPlaneControl back on themselves.
        /// </summary>
        internal static void Hold(Car car)
        {
            car.planeController.enabled = false;
            car.PoisonStop();
            if (car.isAI)
            {
                car.GetComponent<AIPlaneControl>().enabled = false;
                car.GetComponent<AIBrain>().enabled = false;
            }
            car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        [Fact]
        public void BulletsWoundAndKillWithCreditCombosAndMessages()
        {
            Server.Stopped();
            Run run = new Run();
            Car target = Target(run);
            // Every other opponent is frozen too, so none drifts into the line of fire or hits the
            // player during the three second wait, which the unchanged player hp check relies on.
            foreach (Car other in Opponents()) Hold(other);
            run.Do("wait 3");
            int hp = target.nowHp, myHp = Me().nowHp;
            // Touch id 1 at screen point (1036, 144) holds the fire button, and it stays down
            // until the ended touch near the end, so firing goes on through both kills.
            run.Do("touch 1 began 1036 144", "wait 1");
            // After one second of fire the target must have lost at least 2 hp yet still be alive,
            // hence the range 1 to hp - 2.
            Assert.InRange(target.nowHp, 1, hp - 2);
            Assert.Equal(myHp, Me().nowHp);
            int combo = (int)Scene.GetField(run.Get<HitsComboSystem>(), "hitsComboCount");
            // Each counted hit deals at most the weapon's private damage, so combo times damage
            // bounds the hp lost; combo 4 with damage 2 allows up to 8.
            Assert.True(combo * (int)Scene.GetField(Me().fireControlSystem.weapon, "damage") >= hp - target.nowHp);
            Assert.Contains("HitsCombo/comboCount_UILabel = " + combo, run.Screen);
            // The bar shows nowHp / maxHp with two decimals under the invariant culture, so a
            // decimal comma locale doesn't change the expected text; 17 of 20 gives 0.85.
            Assert.Contains(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Hp/Bar = {0:0.00}", (float)target.nowHp / target.maxHp), run.Screen);

            // With 1 hp left, the still-held fire finishes the target within half a second.
            target.nowHp = 1;
            run.Do("wait 0.5");
            Assert.True(target.beDestroy);
            Assert.True(target.fireControlSystem.beDestroy);
            Assert.DoesNotContain(target, GameResetSystem.cars);
            Assert.Equal(1, PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).kill);
            Assert.Equal(1, run.Get<KillSystem>().GetPlayerKillInfo(PlayerManageSystem.myID).killCount);
            Assert.Contains(Object.FindObjectsOfType<GameItem>(), i => i.name == "ExpLightPointSign(Clone)");
            Assert.Contains(Object.FindObjectsOfType<GameItem>(), i => i.name == "Heart(Clone)" || i.name == "ExpLightPoint(Clone)");
            Assert.Contains(Object.FindObjectsOfType<ParticleControl>(), p => p.name.StartsWith("Explosion"));

            // With the first target gone, Opponents()[0] is another live car. It is placed 40
            // units ahead with 1 hp, so the second kill lands within the kill combo window.
            Car second = Opponents()[0];
            Hold(second);
            second.transform.position = Me().transform.position + Me().transform.forward * 40f;
            second.nowHp = 1;
            run.Do("wait 0.5", "touch 1 ended 1036 144");
            // Two kills inside the window make killCombo 2, which the screen names Double Kill,
            // with both pilots' names and the nice sound.
            Assert.Equal(2, run.Get<KillSystem>().GetPlayerKillInfo(PlayerManageSystem.myID).killCombo);
            string screen = run.Screen;
            Assert.Contains("KillsCombo/comboCount_UILabel = 2", screen);
            Assert.Contains("KillMessage/Kind = Double Kill", screen);
            Assert.Contains("KillMessage/Killer = " + PlayerInformation.MyName, screen);
            Assert.Contains("KillMessage/Dead = " + PlayerManageSystem.GetPlayerInfo(second.id).name, screen);
            Assert.Contains("sound  nice_AudioClip", screen);
        }

        [Fact]
        public void DamageStopsAtZeroAndNeverHurtsTheShooter()
        {
            Server.Stopped();
            Run run = new Run();
            Car target = Target(run);
            // The attacker id differs from the target's own, so the hit counts; the target starts
            // at full hp, so 3 damage leaves maxHp - 3.
            target.BeHit(3, target.id + 100);
            Assert.Equal(target.maxHp - 3, target.nowHp);
            // A bullet is spawned 3 units behind the target and activated with the target's own id
            // as owner. Its hp is unchanged half a second later.
            Bullet own = GamePool.bullet_S_Pool.Spawn(target.transform.position + Vector3.back * 3f, Vector3.zero).GetComponent<Bullet>();
            own.Active(target.id, 5, 10f, 1, 0, 1f);
            run.Do("wait 0.5");
            Assert.Equal(target.maxHp - 3, target.nowHp);
            // 999 damage overshoots: nowHp stops at 0 rather than going negative, and reaching 0
            // destroys the car.
            target.BeHit(999, PlayerManageSystem.myID);
            Assert.Equal(0, target.nowHp);
            Assert.True(target.beDestroy);
        }

        [Fact]
        public void CombosCountWithinTheirWindows()
        {
            Server.Stopped();
            Run run = new Run();
            run.Do("click GameManager.GameStart", "wait 0.2");
            // CarCreater.Reset keeps opponents from arriving, so only the direct Hit and Kill
            // calls below move the counts.
            run.Get<CarCreater>().Reset();
            HitsComboSystem hits = run.Get<HitsComboSystem>();
            run.Do("wait 6");
            // A second hit 5.8 s after the first still counts, making 2. After 6.1 s the count
            // restarts at 1 while maxHitsCombo keeps the best run of 2, so the window ends between
            // 5.8 and 6.1 s.
            hits.Hit();
            run.Do("wait 5.8");
            hits.Hit();
            Assert.Contains("HitsCombo/comboCount_UILabel = 2", run.Screen);
            run.Do("wait 6.1");
            hits.Hit();
            Assert.Contains("HitsCombo/comboCount_UILabel = 1", run.Screen);
            Assert.Equal(2, hits.maxHitsCombo);

            KillSystem kills = run.Get<KillSystem>();
            int me = PlayerManageSystem.myID;
            // Kill combos use a longer window: a kill 9.8 s later continues the combo, one 10.2 s
            // later restarts it, and killCount adds up all three kills either way.
            kills.Kill(me, 5);
            run.Do("wait 9.8");
            kills.Kill(me, 6);
            Assert.Equal(2, kills.GetPlayerKillInfo(me).killCombo);
            run.Do("wait 10.2");
            kills.Kill(me, 7);
            Assert.Equal(1, kills.GetPlayerKillInfo(me).killCombo);
            Assert.Equal(3, kills.GetPlayerKillInfo(me).killCount);
        }

        [Fact]
        public void PickupsGiveExpScoreHealthWeaponsAndLevels()
        {
            Server.Stopped();
            Run run = new Run();
            // The opponent is parked 500 units ahead, out of the way, and the variable is then
            // reused for the player's own car.
            Car me = Target(run, 500f);
            me = Me();
            GameObject point = GamePool.expLightPointPool.Spawn();
            // An exp point bound to the player's transform and placed 20 units to the side is
            // collected within half a second. It adds 2 to the score shown against the 10000 goal.
            point.GetComponent<ExpLightPoint>().Initialized(me.transform, false);
            point.transform.position = me.transform.position + new Vector3(20, 0, 0);
            int score = PlayerManageSystem.GetPlayerInfo(me.id).score;
            run.Do("wait 0.5");
            Assert.Equal(score + 2, PlayerManageSystem.GetPlayerInfo(me.id).score);
            Assert.Contains("nowScore_UILabel = " + (score + 2) + "/10000", run.Screen);

            // Four GetExp calls lift level 1 to 2 and swap in the Lv2 weapon; the LevelUp text is
            // checked after 0.1 s of play.
            for (int i = 0; i < 4; i++) me.GetExp();
            Assert.Equal(2, me.nowLv);
            Assert.Equal("Weapon_Lv2(Clone)", me.fireControlSystem.weapon.name);
            run.Do("wait 0.1");
            Assert.Contains("PlaneUIs(Clone)/LevelUp = LevelUp", run.Screen);
            // Five more calls reach level 3, which brings two funnels.
            for (int i = 0; i < 5; i++) me.GetExp();
            Assert.Equal(3, me.nowLv);
            Assert.Equal(2, ((List<Funnel>)Scene.GetField(me.GetComponent<FunnelSystem>(), "funnels")).Count);

            // Fifty more calls earn one star, shown as a count out of 100 with Get 1.
            for (int i = 0; i < 50; i++) me.GetExp();
            Assert.Equal(1, PlayerInformation.MyStars);
            Assert.Matches(@"Stars/Label = \d+/100 Get 1", run.Screen);

            // From 5 hp one heart gives 17, that is 12 hp. A second heart from 17 must leave
            // exactly maxHp, not more.
            me.nowHp = 5;
            GameObject heart = run.Get<WeaponsAndItemsDepot>().GetHeart();
            heart.transform.position = me.transform.position;
            run.Do("wait 0.2");
            Assert.Equal(17, me.nowHp);
            heart = run.Get<WeaponsAndItemsDepot>().GetHeart();
            heart.transform.position = me.transform.position;
            run.Do("wait 0.2");
            Assert.Equal(me.maxHp, me.nowHp);

            // Touching the three-shot weapon item fills the props fire control, not the main one,
            // with the Lv7 weapon.
            GameObject item = Object.Instantiate(run.Get<WeaponsAndItemsDepot>().threeShotWeapon_01_Item);
            item.transform.position = me.transform.position;
            run.Do("wait 0.2");
            Assert.Equal("Weapon_Lv7(Clone)", me.fireControlSystem_Props.weapon.name);
        }

        [Fact]
        public void LiveRankingSortsCrownsTheLeaderAndShowsTodaysBest()
        {
            // The score server runs for the whole test, including the second run started near the
            // end.
            using (new Server())
            {
                Run run = new Run();
                Car opponent = Target(run, 100f);
                // With no score saved for today the label shows ---, and the ranking array must be
                // in descending score order.
                run.Do("wait 1.1");
                Assert.Contains("todayBest1_UILabel = ---", run.Screen);
                RankingInfo[] board = ScoresRankingSystem.rankingInfos;
                for (int i = 1; i < board.Length; i++) Assert.True(board[i - 1].score >= board[i].score);

                // PlayerGetExp reorders rankingInfos at once: 5000 puts the player first before
                // any wait. The crown, the blue first row and the names are checked after a
                // further 1.1 s.
                PlayerManageSystem.PlayerGetExp(PlayerManageSystem.myID, 5000);
                Assert.Equal(PlayerManageSystem.myID, ScoresRankingSystem.rankingInfos[0].id);
                run.Do("wait 1.1");
                string screen = run.Screen;
                Assert.Contains("PlaneUIs(Clone)/Crown = Crown_UI", screen);
                Assert.Contains("LiveBoard/Row1/Node/Background = LeaderboardBar_Blue", screen);
                Assert.Contains("LiveBoard/Row1/Node/Name = " + PlayerInformation.MyName, screen);
                Assert.Contains("LiveBoard/Mine/Node/Score = " + PlayerManageSystem.GetPlayerInfo(PlayerManageSystem.myID).score, screen);

                // 9000 for the opponent puts it ahead of the player. The crown moves to the
                // opponent's CarUIs and its flag sprite, and the player's crown is turned off.
                PlayerManageSystem.PlayerGetExp(opponent.id, 9000);
                Assert.Equal(opponent.id, ScoresRankingSystem.rankingInfos[0].id);
                Assert.True(((GameObject)Scene.GetField(Scene.GetField(opponent.GetComponent<CarUIs>(), "carUIs"), "crownUI")).activeSelf);
                Assert.False(((GameObject)Scene.GetField(Scene.GetField(Me().GetComponent<CarUIs>(), "carUIs"), "crownUI")).activeSelf);
                Assert.Equal("Crown_UI", ((UISprite)Scene.GetField(opponent.GetComponent<Flag>().flagUI, "uiSprite")).spriteName);

                // A second run starts with fresh statics and its own prefs file while the server
                // keeps going. Today's date is set from FreeGiftTimer's lastGotDateTime so that
                // the 777 counts as today's best, which shows as name : 777 once the next match
                // starts.
                Run next = new Run();
                next.Do("wait 0.2");
                PlayerInformation.SetTodayDateTime(next.Get<FreeGiftTimer>().lastGotDateTime);
                PlayerInformation.TodayBestScore = 777;
                next.Do("click GameLeaderboardMenu.OpenMenu", "wait 0.2", "click GameLeaderboardMenu.CloseMenu");
                next.Do("click GameManager.GameStart", "wait 0.2");
                Assert.Contains("todayBest1_UILabel = " + PlayerInformation.MyName + " : 777", next.Screen);
            }
        }

        [Fact]
        public void EventBroadcastsShowTheirTextThenGo()
        {
            Server.Stopped();
            Run run = new Run();
            // The broadcast text shows at once, before any wait, and the message object is gone
            // from under BroadcastSystem after 4.5 s.
            run.Get<BroadcastSystem>().AddNewBroadcastMessage(GameBroadcastEventType.SurvivorDrowned, string.Empty);
            Assert.Contains("BroadcastMessage(Clone) = A survivor drowned", run.Screen);
            run.Do("wait 4.5");
            Assert.Null(run.Get<BroadcastSystem>().transform.Find("BroadcastMessage(Clone)"));
        }
    }
}
