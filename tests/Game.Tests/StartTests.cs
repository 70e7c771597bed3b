/*
 * Checks start-up and main menu behaviour: first-run defaults, language choice, profile edits,
 * options, store links and the recording keys. Restart reads back what the previous Run saved,
 * which is how persistence is tested. The language argument sets the system language the game sees
 * when it starts.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>JOBS.md 1, 2, 12 and 20: start-up, profile, options and the recording keys.</summary>
    public class StartTests
    {
        [Fact]
        public void StartUpShowsTheMainMenuAndGetsANetworkId()
        {
            using (new Server())
            {
                Run run = new Run();
                // After 0.1 seconds with the server up, the test expects a random Player name, the
                // default country, the English title and menu music. A network ID must already be
                // saved and network time received.
                run.Do("wait 0.1");
                string screen = run.Screen;
                Assert.Matches(@"Name = Player\d+", screen);
                Assert.Contains("Country/Name = United States of America", screen);
                Assert.Contains("Country/Flag = United_States_of_America", screen);
                Assert.Contains("BestScore = 0/10000", screen);
                Assert.Contains("Title_en = GameName_en", screen);
                Assert.DoesNotContain("Title_cn", screen);
                Assert.Contains("music  menuBGM", screen);
                Assert.NotEqual(string.Empty, PlayerPrefs.GetString("NetworkID"));
                Assert.True(run.Get<FreeGiftTimer>().getNetworkTimeCompleted);
            }
        }

        [Fact]
        public void LanguageIsChosenFromTheSystemOnlyOnce()
        {
            Server.Stopped();
            Run first = new Run(language: "Chinese");
            Assert.Contains("Title_cn = GameName_cn", first.Screen);
            // The country name is shown in the chosen language too.
            Assert.Contains("Country/Name = 美国", first.Screen);
            // The first language choice is saved, so a restart under English still shows the
            // Chinese title.
            Run again = first.Restart(language: "English");
            Assert.Contains("Title_cn = GameName_cn", again.Screen);
        }

        [Fact]
        public void ProfileChangesShowAndSurviveARestart()
        {
            Server.Stopped();
            Run run = new Run();
            run.Do("click GameMainMenu.RandomName");
            Assert.Matches(@"Name = Player\d+", run.Screen);
            Assert.StartsWith("Player", PlayerInformation.MyName);
            // SubmitName takes its argument as the entered text. Choosing a country also closes
            // the list.
            run.Do("click GameMainMenu.SubmitName Ace", "click GameMainMenu.ShowCounrtyList");
            Assert.True(run.Scene.Obj("UI Root/GameMainMenu/CountryList").activeSelf);
            run.Do("click GameMainMenu.SetCountryAndFlag Japan");
            Assert.False(run.Scene.Obj("UI Root/GameMainMenu/CountryList").activeSelf);
            Assert.Contains("Name = Ace", run.Screen);

            string screen = run.Restart().Screen;
            Assert.Contains("GameMainMenu/Name = Ace", screen);
            Assert.Contains("Country/Name = Japan", screen);
            Assert.Contains("Country/Flag = Japan", screen);
        }

        [Fact]
        public void BlankNameWarnsAndDoesNotStart()
        {
            Server.Stopped();
            Run run = new Run();
            Assert.DoesNotContain("NameWarning", run.Screen);
            // An empty name shows a fading warning. GameStart leaves the state at StandBy and does
            // not show the matching screen.
            run.Do("click GameMainMenu.SubmitName \"\"", "click GameManager.GameStart");
            Assert.Contains("NameWarning/Text = Please enter a name", run.Screen);
            Assert.True(run.Scene.Obj("UI Root/GameMainMenu/NameWarning/Text").GetComponent<TweenColor>().enabled);
            Assert.Equal(GameState.StandBy, GameManager.gameState);
            Assert.False(run.Scene.Obj("UI Root/Matching").activeSelf);
            // The warning is gone again after four seconds.
            run.Do("wait 4");
            Assert.DoesNotContain("NameWarning", run.Screen);
        }

        [Fact]
        public void OptionsToggleMusicAndShadowsAndSurviveARestart()
        {
            Server.Stopped();
            Run run = new Run();
            // Turning shadows off is expected to set quality level 2. Turning music off removes
            // every music line from the screen dump.
            run.Do("click GameOptionsMenu.OpenMenu", "click GameOptionsMenu.BGMButton", "click GameOptionsMenu.ShadowButton");
            string screen = run.Screen;
            Assert.DoesNotContain("music", screen);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Contains("BGMButton/Icon = Music_Off", screen);
            Assert.Contains("ShadowButton/Icon = Shadow_Off", screen);

            Run again = run.Restart();
            again.Do("click GameOptionsMenu.OpenMenu");
            Assert.DoesNotContain("music", again.Screen);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Contains("BGMButton = Button_Off", again.Screen);
            // Both settings survived the restart. Turning them back on restores the menu music and
            // quality level 0.
            again.Do("click GameOptionsMenu.BGMButton", "click GameOptionsMenu.ShadowButton", "wait 1");
            Assert.Contains("music  menuBGM", again.Screen);
            Assert.Equal(0, QualitySettings.GetQualityLevel());
            Assert.Contains("ShadowButton/Icon = Shadow_On", again.Screen);
        }

        [Fact]
        public void StoreLinksOpenAndRestoreAsksBilling()
        {
            Server.Stopped();
            Run run = new Run();
            // Each of the three buttons leaves one call in the log: two store pages and a restore
            // request to the billing plugin.
            run.Do("click GameOptionsMenu.MoreGames", "click GameOptionsMenu.GameRating", "click GameOptionsMenu.Restore");
            Assert.Contains("Application.OpenURL: market://developer?id=Example+Studio", run.Log);
            Assert.Contains("Application.OpenURL: market://details?id=com.example.planesbattle", run.Log);
            Assert.Contains("Unibiller.restoreTransactions", run.Log);
        }

        [Fact]
        public void RecordingKeysPauseSlowHideAndLight()
        {
            Server.Stopped();
            Run run = new Run();
            // P toggles pause between time scale 0 and 1.
            run.Do("key P");
            Assert.Equal(0f, Time.timeScale);
            run.Do("key P");
            Assert.Equal(1f, Time.timeScale);
            // Alpha3 sets the time scale to 0.3 and scales the fixed step with it: 0.3 times 0.02
            // gives 0.006.
            run.Do("key Alpha3");
            Assert.Equal(0.3f, Time.timeScale, 3);
            Assert.Equal(0.006f, Time.fixedDeltaTime, 4);
            // H hides the UI camera, and with it the main menu; a second H shows them again.
            run.Do("key H");
            Assert.Contains("UI camera off", run.Screen);
            Assert.DoesNotContain("GameMainMenu", run.Screen);
            // F and A each set their own ambient light colour.
            run.Do("key H", "key F");
            Assert.Contains("UI camera on", run.Screen);
            Assert.Equal(new Color(0.2f, 0.22f, 0.35f), RenderSettings.ambientLight);
            run.Do("key A");
            Assert.Equal(new Color(0.82f, 0.78f, 0.7f), RenderSettings.ambientLight);
        }
    }
}
