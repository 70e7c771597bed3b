/*
 * Plays offline matches and checks the world around the player. This covers map sections shown and
 * hidden by distance, plants, clouds and the helicopter near the camera, deaths in water and at
 * depth, the poison zone, district messages and off-screen markers. Match starts a game and Me
 * finds the player's car. Stop freezes a car so a test can place it by hand without its controller
 * or velocity moving it on. Tests that need an AI car from GameResetSystem.cars loop on short
 * waits until one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>JOBS.md 19: the world around a match.</summary>
    public class WorldTests
    {
        static Car Me() { return Object.FindObjectOfType<PlayerCreater>().nowCar; }

        static Run Match()
        {
            Server.Stopped();
            Run run = new Run();
            run.Do("click GameManager.GameStart", "wait 0.2");
            return run;
        }

        static void Stop(Car car)
        {
            car.planeController.enabled = false;
            car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }

        [Fact]
        public void TheWorldBuildsAndCullsAroundThePlayer()
        {
            Run run = Match();
            Transform camera = run.Get<GameCamera>().transform;
            Helicopter helicopter = run.Get<Helicopter>();
            // Measured at the start, so the test can later check that the helicopter has come
            // nearer.
            float helicopterFar = Vector3.Distance(helicopter.transform.position, camera.position);
            run.Do("wait 12");
            Vector3 me = Me().transform.position;
            foreach (Map map in Resources.FindObjectsOfTypeAll<Map>())
            {
                float distance = Vector3.Distance(me, map.transform.position);
                // Sections under 900 from the car must be shown and those over 1100 hidden.
                // Between the two, either state is allowed.
                if (distance < 900f) Assert.True(map.gameObject.activeSelf);
                if (distance > 1100f) Assert.False(map.gameObject.activeSelf);
            }
            Assert.Contains(Resources.FindObjectsOfTypeAll<Map>(), m => m.gameObject.activeSelf && m.transform.childCount > 0);

            List<Plant> plants = new List<Plant>(Object.FindObjectsOfType<Plant>());
            Assert.NotEmpty(plants);
            foreach (Plant plant in plants)
            {
                Vector3 p = plant.transform.position;
                // Every plant lies within 381 horizontally. Each also has ground with one of the
                // four tags between 10 above and 10 below it.
                Assert.True(new Vector2(p.x - me.x, p.z - me.z).magnitude <= 381f);
                Assert.True(Physics.Raycast(p + Vector3.up * 10f, Vector3.down, out RaycastHit hit, 20f, 1 << Host.Scene.GroundLayer));
                Assert.Contains(hit.collider.tag, new[] { "Lawn", "Desert", "Mountain", "Sandbeach" });
            }
            // Those within the code's 380 stay while the car stands.
            Stop(Me());
            // Counts the plants within 380 in three dimensions; more than 50 must still exist
            // after three seconds.
            List<Plant> near = plants.FindAll(p => Vector3.Distance(p.transform.position, me) <= 380f);
            Assert.True(near.Count > 50);
            run.Do("wait 3");
            Assert.All(near, p => Assert.True(p != null));

            Cloud[] clouds = Object.FindObjectsOfType<Cloud>();
            Assert.NotEmpty(clouds);
            // Clouds stay within 750 of the camera.
            Assert.All(clouds, c => Assert.True(Vector3.Distance(c.transform.position, camera.position) <= 750f));
            Assert.True(Vector3.Distance(helicopter.transform.position, camera.position) < helicopterFar);

            // The next match builds them again.
            run.Do("click GameManager.GameOver", "click GameManager.ResetGame", "click GameManager.GameStart", "wait 8");
            Assert.True(Object.FindObjectsOfType<Plant>().Length > 50);
        }

        [Fact]
        public void PlantsBreakUnderACarAndComeBack()
        {
            Run run = Match();
            run.Do("wait 8");
            // The plant's first child is its model, which is hidden while the plant is broken.
            Plant plant = Object.FindObjectsOfType<Plant>()[0];
            GameObject model = plant.transform.GetChild(0).gameObject;
            Stop(Me());
            // The stopped car is placed 200 up, straight above the plant.
            Me().transform.position = new Vector3(plant.transform.position.x, 200, plant.transform.position.z);
            run.Do("wait 0.1");
            Assert.False(model.activeSelf);
            Assert.Contains("sound  crashSound", run.Screen);
            // The car is then moved away. The model is still hidden at 29.6 seconds and back by
            // 30.6 seconds.
            Me().transform.position += new Vector3(40, 0, 40);
            run.Do("wait 29.5");
            Assert.False(model.activeSelf);
            run.Do("wait 1");
            Assert.True(model.activeSelf);
        }

        [Fact]
        public void WaterAndTheDepthsDrownACar()
        {
            Run run = Match();
            Car me = Me();
            Stop(me);
            // A second build request while a section's build with a delegate is under way joins it.
            Map far = System.Array.Find(Resources.FindObjectsOfTypeAll<Map>(), m => !m.wasInstantiated);
            far.ResetCheckDistanceTime(() => { }, true, true);
            far.ResetCheckDistanceTime(false, true, true);
            // The car is moved where the test expects water, and the nearby section Map_1_3 is
            // built at once.
            me.transform.position = new Vector3(1500, 200, 3300);
            Resources.FindObjectsOfTypeAll<Map>()[0].transform.parent.Find("Map_1_3").GetComponent<Map>().ResetCheckDistanceTime(false, true, true);
            // A body that is no car falls into the water with it.
            GameObject crate = new GameObject("Crate");
            crate.AddComponent<Rigidbody>();
            crate.AddComponent<BoxCollider>();
            crate.transform.position = new Vector3(1520, 200, 3300);
            run.Do("wait 0.1");
            // Both requests together built exactly one ground object in the section; a double
            // build would leave two.
            Assert.Single(far.GetComponentsInChildren<Transform>(), t => t.gameObject.layer == Host.Scene.GroundLayer);
            // No logged stack trace may pass through Water, District or Map.
            Assert.DoesNotContain(run.Log, l => l.Contains("at Water.") || l.Contains("at District.") || l.Contains("at Map."));
            Assert.True(me.beDestroy);
            Assert.Equal(GameState.End, GameManager.gameState);
            Assert.Contains(Object.FindObjectsOfType<ParticleControl>(), p => p.name.StartsWith("SprayOfWater"));

            run = Match();
            while (GameResetSystem.cars.FindAll(c => c && c.isAI).Count == 0) run.Do("wait 0.2");
            Car opponent = GameResetSystem.cars.Find(c => c && c.isAI);
            // An AI car placed at y -25 must be destroyed within 1.1 seconds, with a drowning
            // message broadcast.
            opponent.transform.position = new Vector3(opponent.transform.position.x, -25, opponent.transform.position.z);
            run.Do("wait 1.1");
            Assert.True(opponent.beDestroy);
            Assert.Contains("BroadcastMessage(Clone) = A survivor drowned", run.Screen);

            // Where its own range (to 2900) has no point for a drop, the exp creater gives up on it.
            Host.Scene.Set(run.Get<ExpCreater>(), "instantiateRangeZ", new Vector2(100, 2900));
            // Waits for a live AI car whose score is above 0.
            System.Predicate<Car> scored = c => c && c.isAI && !c.beDestroy && PlayerManageSystem.GetPlayerInfo(c.id).score > 0;
            while (GameResetSystem.cars.Find(scored) == null) run.Do("wait 0.5");
            opponent = GameResetSystem.cars.Find(scored);
            opponent.transform.position = new Vector3(1500, -25, 3300);
            // Runs on another thread with a 30-second limit, so a search that never ended fails
            // the test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => run.Do("wait 1.1")).Wait(30000));
            Assert.True(opponent.beDestroy);
        }

        [Fact]
        public void OutsideTheSafeZonePoisonHurtsUntilTheCarIsBack()
        {
            Run run = Match();
            Car me = Me();
            Stop(me);
            // Starts at (2000, 200, 2000), which the test treats as inside the safe zone, then
            // moves to x 3300, outside it.
            me.transform.position = new Vector3(2000, 200, 2000);
            run.Do("wait 0.5");
            me.transform.position = new Vector3(3300, 200, 2000);
            int hp = me.nowHp;
            run.Do("wait 3.1");
            // Poison takes 1 hp every 3 seconds: one after 3.1 s and two after 6.1 s. Back inside,
            // six seconds pass with no loss.
            Assert.Equal(hp - 1, me.nowHp);
            run.Do("wait 3");
            Assert.Equal(hp - 2, me.nowHp);
            me.transform.position = new Vector3(2000, 200, 2000);
            run.Do("wait 6");
            Assert.Equal(hp - 2, me.nowHp);
        }

        [Fact]
        public void EnteringADistrictIsAnnouncedOnce()
        {
            Run run = Match();
            Car me = Me();
            Stop(me);
            me.transform.position = new Vector3(3000, 200, 3000);
            run.Do("wait 0.2");
            // Both points lie in Sandbeach, so the message for entering it appears once. Moving to
            // (1000, 200, 1000) then announces Lawn.
            me.transform.position = new Vector3(2800, 200, 3200);
            run.Do("wait 0.2");
            string screen = run.Screen;
            Assert.Equal(1, System.Text.RegularExpressions.Regex.Matches(screen, "你已进入Sandbeach地区").Count);
            me.transform.position = new Vector3(1000, 200, 1000);
            run.Do("wait 0.2");
            Assert.Contains("BroadcastMessage(Clone) = 你已进入Lawn地区", run.Screen);
        }

        [Fact]
        public void MarkersPointAtOffScreenCarsAndHeartsInRange()
        {
            Run run = Match();
            Stop(Me());
            while (GameResetSystem.cars.FindAll(c => c && c.isAI).Count == 0) run.Do("wait 0.2");
            Car opponent = GameResetSystem.cars.Find(c => c && c.isAI);
            Stop(opponent);
            opponent.GetComponent<AIPlaneControl>().enabled = false;
            // Each car's Flag owns the marker shown while the car is out of view.
            FlagUI marker = opponent.GetComponent<Flag>().flagUI;
            Transform camera = run.Get<GameCamera>().transform;

            opponent.transform.position = camera.position + new Vector3(300, 0, 0);
            run.Do("wait 0.2");
            Assert.True(marker.gameObject.activeSelf);
            // A car 300 units along +x from the camera gets the plane icon and an arrow at angle
            // 270.
            Assert.Contains("FlagUI(Clone)/Icon = Plane0", run.Screen);
            Assert.Contains("FlagUI(Clone)/Arrow = Arrow (angle 270)", run.Screen);
            opponent.transform.position = camera.position + new Vector3(5, 0, 0);
            run.Do("wait 0.2");
            // At 5 units the car is in view, so the marker hides; at 650 it shows again.
            Assert.False(marker.gameObject.activeSelf);
            opponent.transform.position = camera.position + new Vector3(650, 0, 0);
            run.Do("wait 0.2");
            Assert.True(marker.gameObject.activeSelf);

            GameObject heart = run.Get<WeaponsAndItemsDepot>().GetHeart();
            heart.transform.position = camera.position + new Vector3(0, 0, -200);
            run.Do("wait 0.2");
            Assert.Contains("FlagUI(Clone)/Icon = Heart_UI", run.Screen);
            // A heart 200 units along -z gets the heart icon and an arrow at angle 180.
            Assert.Contains("FlagUI(Clone)/Arrow = Arrow (angle 180)", run.Screen);
        }
    }
}
