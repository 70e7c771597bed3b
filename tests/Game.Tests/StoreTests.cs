/*
 * Opens the car store offline and drives it with touch swipes and button clicks. It checks the
 * shown page, the prices, the saved ownership string and the coins. Store gives each test a fresh
 * store screen, and Swipe turns a horizontal drag into the touch events the pager reads. Ownership
 * is a seven-character string with a '1' for each owned plane; at the start only the first place
 * is '1'.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>JOBS.md 11: the car store.</summary>
    public class StoreTests
    {
        static Run Store()
        {
            Server.Stopped();
            Run run = new Run();
            run.Do("click CarsStoreMenu.OpenMenu", "wait 0.5");
            return run;
        }

        static void Swipe(Run run, int fromX, int toX)
        {
            // Sends began, a moved at the midpoint, a moved at the end, and ended, all at y 360.
            // For example, a swipe from 900 to 700 passes through 800.
            run.Do("touch 0 began " + fromX + " 360", "touch 0 moved " + (fromX + toX) / 2 + " 360", "touch 0 moved " + toX + " 360", "touch 0 ended " + toX + " 360");
        }

        [Fact]
        public void StorePagesBuysAndChoosesTheCarForTheNextMatch()
        {
            Run run = Store();
            string screen = run.Screen;
            Assert.Contains("MoneyUI/Money/Label = 0", screen);
            Assert.Contains("CarsStoreMenu/ChooseButton = Choose", screen);
            Assert.Contains("PlaneInfo1/hp_UILabel = 24", screen);

            // A 200-pixel swipe to the left turns to the next page. The page sound plays within
            // 0.3 seconds, and the page has settled a second later.
            Swipe(run, 900, 700);
            run.Do("wait 0.3");
            Assert.Contains("sound  pageClick", run.Screen);
            run.Do("wait 1");
            screen = run.Screen;
            Assert.Contains("PlaneInfo2/hp_UILabel = 30", screen);
            Assert.DoesNotContain("PlaneInfo1", screen);
            Assert.Contains("Price/Coins/Label = 5000", screen);
            Assert.Contains("Price/Dollars/Label = 0.99 $", screen);
            Assert.Contains("CarsStoreMenu/BuyButton = Buy", screen);

            // With 0 coins the purchase is refused with a sound, and ownership stays as it was.
            run.Do("click CarsStoreMenu.BuyCarByMoney");
            Assert.Contains("sound  notEnoughMoney", run.Screen);
            Assert.Equal("1000000", PlayerInformation.OwnPlanes);

            // Exactly the 5000-coin price is enough: money drops to 0 and place 1 of the string
            // becomes '1'.
            PlayerInformation.Money = 5000;
            run.Do("click CarsStoreMenu.BuyCarByMoney");
            Assert.Equal(0, PlayerInformation.Money);
            Assert.Equal("1100000", PlayerInformation.OwnPlanes);
            Assert.Contains("sound  gotNewCar", run.Screen);
            Assert.Contains("CarsStoreMenu/ChooseButton = Choose", run.Screen);
            // The bought plane's showcase model starts its rotation tween.
            Assert.True(run.Scene.Obj("MenuScene/CarsShowcase/Car02").GetComponent<TweenRotation>().enabled);

            run.Do("click CarsStoreMenu.ChooseCar", "click CarsStoreMenu.CloseMenu");
            Assert.Equal(1, PlayerInformation.UsingCarIndex);
            // The chosen index 1 decides which car is spawned in the next match.
            run.Do("click GameManager.GameStart", "wait 0.2");
            Assert.Equal("Car02(Clone)", Object.FindObjectOfType<PlayerCreater>().nowCar.name);
        }

        [Fact]
        public void CoinsMustCoverThePrice()
        {
            Run run = Store();
            Swipe(run, 900, 700);
            run.Do("wait 1");
            // One coin short of 5000 changes nothing.
            PlayerInformation.Money = 4999;
            run.Do("click CarsStoreMenu.BuyCarByMoney");
            Assert.Equal(4999, PlayerInformation.Money);
            Assert.Equal("1000000", PlayerInformation.OwnPlanes);
            // Swiping back the other way returns to the first page.
            Swipe(run, 700, 900);
            run.Do("wait 1");
            Assert.Contains("PlaneInfo1/hp_UILabel = 24", run.Screen);
        }

        [Fact]
        public void ASecondFingerDoesNotEndTheSwipe()
        {
            Run run = Store();
            // Finger 0 drags 400 pixels while a second finger taps. The page still turns once, and
            // lifting finger 0 afterwards neither turns it again nor turns it back.
            run.Do("touch 0 began 900 360", "touch 0 moved 800 360", "touch 0 moved 650 360", "touch 0 moved 500 360");
            run.Do("touch 1 began 200 600", "touch 1 ended 200 600", "wait 1");
            Assert.Contains("PlaneInfo2/hp_UILabel = 30", run.Screen);
            run.Do("touch 0 ended 500 360", "wait 1");
            Assert.Contains("PlaneInfo2/hp_UILabel = 30", run.Screen);
        }

        [Fact]
        public void VerticalPagesTurnCentreAndHoldStillWhenTimeStops()
        {
            Run run = Store();
            LDrag drag = run.Get<LDrag>();
            Transform showcase = run.Scene.Obj("MenuScene/CarsShowcase").transform;
            // Sets the drag direction by field name. A 100-pixel upward drag then turns to page 2
            // and moves the showcase to y -1.
            Host.Scene.Set(drag, "dragDirection", DragDirection.Vertical);
            run.Do("touch 0 began 640 400", "touch 0 moved 640 350", "touch 0 moved 640 300", "touch 0 ended 640 300", "wait 1");
            Assert.Contains("PlaneInfo2/hp_UILabel = 30", run.Screen);
            Assert.Equal(-1, showcase.localPosition.y, 2);

            Host.Scene.Set(drag, "dragEffect", DragEffect.InertiaAndSpringAndCenter);
            // With inertia, spring and centring on, a 60-pixel drag back lets the showcase settle
            // at y -1 again, within 0.01.
            run.Do("touch 0 began 640 300", "touch 0 moved 640 330", "touch 0 moved 640 360", "touch 0 ended 640 360", "wait 3");
            Assert.True(Vector3.Distance(new Vector3(0, -1, 0), showcase.localPosition) < 0.01f);

            // With time stopped, the showcase holds its place.
            Time.timeScale = 0;
            run.Do("wait 0.1");
            Assert.True(Vector3.Distance(new Vector3(0, -1, 0), showcase.localPosition) < 0.01f);
        }

        [Fact]
        public void DollarPurchasesStayUnpaidUntilTheStoreConfirms()
        {
            Run run = Store();
            Swipe(run, 900, 700);
            run.Do("wait 1", "click CarsStoreMenu.BuyCarByDollar");
            // The purchase request goes to the billing plugin and fails. Nothing is granted until
            // the store reports the purchase complete.
            Assert.Contains("Unibiller.initiatePurchase: planesbattle.plane2", run.Log);
            Assert.Contains("Purchase failed: planesbattle.plane2", run.Log);
            Assert.Equal("1000000", PlayerInformation.OwnPlanes);
            Unibiller.CompletePurchase("planesbattle.plane2");
            Assert.Equal("1100000", PlayerInformation.OwnPlanes);
        }

        [Fact]
        public void WatchedVideosPayByNetworkAndTheOfferHidesWithoutOne()
        {
            Run run = Store();
            // A ready Unity video pays 1000 coins and shows them on the GetMoney label.
            run.Do("click CarsStoreMenu.WatchVideo", "wait 1");
            Assert.Equal(1000, PlayerInformation.Money);
            Assert.Contains("MoneyUI/GetMoney/Label = +1000", run.Screen);

            AD ad = run.Get<AD>();
            // Without the Unity video, the offer changes to 150 coins, and watching pays that
            // amount.
            ad.unityVideoReady = false;
            run.Do("click CarsStoreMenu.CloseMenu", "click CarsStoreMenu.OpenMenu");
            Assert.Contains("CarsStoreMenu/VideoCoins = +150 Coins", run.Screen);
            Assert.Contains("CarsStoreMenu/WatchVideo = WatchVideo", run.Screen);
            run.Do("click CarsStoreMenu.WatchVideo");
            Assert.Equal(1150, PlayerInformation.Money);

            // With neither video ready, the store shows NoVideo and no ready state.
            ad.googleVideoReady = false;
            run.Do("click CarsStoreMenu.CloseMenu", "click CarsStoreMenu.OpenMenu", "wait 1");
            Assert.DoesNotContain("VideoReady", run.Screen);
            Assert.Contains("CarsStoreMenu/NoVideo = NoVideo", run.Screen);
        }
    }
}
