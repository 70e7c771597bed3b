// The host's scene, part two: the NGUI interface under "UI Root", seen by the UI camera. Sprite names
// stand for the missing art; fields left out here get placeholders.
using UnityEngine;

namespace Host
{
    public sealed partial class Scene
    {
        GameObject ui;

        void BuildMenus()
        {
            // As NGUI's UI Root: 1000 above the world's origin, its camera on the widgets' plane,
            // its rays starting 10 units behind them.
            ui = Obj("UI Root");
            Position(ui, 0, 1000, 0);
            GameObject cameraObject = Obj("UI Root/Camera");
            cameraObject.tag = "NGUICamera";
            UICamera = cameraObject.AddComponent<Camera>();
            UICamera.orthographicSize = 1f;
            UICamera.nearClipPlane = -10f;
            Set(Get<RECTools>(), "uiCamera", UICamera);

            Sprite(ui, "Logo", "Logo");
            Set(Get<GameManager>(), "logo", Obj("UI Root/Logo"));
            Tagged<PlaneUIsManager>("UI Root/PlaneUIsManager", "PlaneUIsManager");
            Tagged<FlagUIManager>("UI Root/FlagUIManager", "FlagUIManager");
            BuildMoneyUI();
            BuildMainMenu();
            BuildOptions();
            BuildStore();
            BuildLeaderboards();
            BuildPlayingMenu();
            BuildResults();
            BuildSmallMenus();
        }

        /// <summary>An object with a tween group: the fields name the tweens, the label sits below it. A fade shows it
        /// for two seconds, then fades it out.</summary>
        static GameObject Tweened(GameObject parent, string path, params System.Type[] tweens)
        {
            GameObject go = Obj(parent, path);
            foreach (System.Type t in tweens) go.AddComponent(t);
            TweenAlpha fade = go.GetComponent<TweenAlpha>();
            if (fade != null)
            {
                if (go.GetComponent<UIRect>() == null) go.AddComponent<UIWidget>();
                fade.to = 0f;
                fade.delay = 2f;
            }
            return go;
        }

        void BuildMoneyUI()
        {
            MoneyUI money = Add<MoneyUI>("UI Root/MoneyUI");
            GameObject total = Tweened(money.gameObject, "Money", typeof(TweenAlpha), typeof(TweenScale));
            GameObject gain = Tweened(money.gameObject, "GetMoney", typeof(TweenAlpha), typeof(TweenScale));
            Set(money, "money_TweenAlpha", total.GetComponent<TweenAlpha>());
            Set(money, "money_TweenScale", total.GetComponent<TweenScale>());
            Set(money, "money_UILabel", Label(total, "Label", "0"));
            Set(money, "getMoney_TweenAlpha", gain.GetComponent<TweenAlpha>());
            Set(money, "getMoney_TweenScale", gain.GetComponent<TweenScale>());
            Set(money, "getMoney_UILabel", Label(gain, "Label", ""));
            Inactive(total);
            Inactive(gain);
        }

        void BuildMainMenu()
        {
            GameMainMenu menu = Add<GameMainMenu>("UI Root/GameMainMenu");
            GameObject m = menu.gameObject;
            Set(menu, "gameName_cn", Sprite(m, "Title_cn", "GameName_cn").gameObject);
            Set(menu, "gameName_en", Sprite(m, "Title_en", "GameName_en").gameObject);
            Set(menu, "startGameButton", Sprite(m, "StartButton", "StartGame").gameObject);
            Set(menu, "myName_UILabel", Label(m, "Name", ""));
            Inputs["GameMainMenu.SubmitName"] = (UILabel)GetField(menu, "myName_UILabel");
            Set(menu, "bestScore_UILabel", Label(m, "BestScore", ""));
            Set(menu, "gameTarget_UISlider", Add<UISlider>(m, "GameTarget"));

            CountryAndFlag country = Add<CountryAndFlag>(m, "Country");
            UILabel countryName = Label(country.gameObject, "Name", "");
            Set(country, "countryName_UILabel", countryName);
            Set(country, "localize", countryName.gameObject.AddComponent<UILocalize>());
            Set(country, "flag_UISprite", Sprite(country.gameObject, "Flag", ""));

            GameObject countryList = Obj(m, "CountryList");
            Set(menu, "counrtyList", countryList);
            Inactive(countryList);

            // The warning fades as a whole while its text turns from red to white.
            GameObject warning = Tweened(m, "NameWarning", typeof(TweenAlpha));
            warning.GetComponent<UIWidget>().alpha = 0f;
            TweenAlpha fade = warning.GetComponent<TweenAlpha>();
            fade.enabled = false;
            TweenColor tint = Label(warning, "Text", "Please enter a name").gameObject.AddComponent<TweenColor>();
            tint.from = Color.red;
            tint.enabled = false;
            Set(menu, "cannotNull_TweenAlpha", fade);
            Set(menu, "cannotNull_TweenColor", tint);
        }

        void BuildOptions()
        {
            GameOptionsMenu options = Add<GameOptionsMenu>("UI Root/GameOptionsMenu");
            Set(options, "bgm_UIButtonEffect", Toggle(options.gameObject, "BGMButton", "Music"));
            Set(options, "shadow_UIButtonEffect", Toggle(options.gameObject, "ShadowButton", "Shadow"));
            Inactive(options.gameObject);
            Set(Get<GameInitialize>(), "gameOptionsMenu", options);
        }

        /// <summary>An on/off button: the body sprite and the icon on it follow the state.</summary>
        static UIButtonEffect Toggle(GameObject parent, string name, string icon)
        {
            GameObject button = Obj(parent, name);
            button.AddComponent<UISprite>();
            button.AddComponent<UIButton>();
            UIButtonEffect effect = button.AddComponent<UIButtonEffect>();
            Set(effect, "uiSprite_OnTheButton", Sprite(button, "Icon", "").transform);
            Set(effect, "uiSprite_On_TextureName", "Button_On");
            Set(effect, "uiSprite_Off_TextureName", "Button_Off");
            Set(effect, "uiSprite_OnTheButton_On_TextureName", icon + "_On");
            Set(effect, "uiSprite_OnTheButton_Off_TextureName", icon + "_Off");
            return effect;
        }

        void BuildSmallMenus()
        {
            GameObject matching = Obj("UI Root/Matching");
            Sprite(matching, "Text", "Matching");
            TweenPosition background = Add<TweenPosition>(matching, "Background");
            background.from = new Vector3(-200, 0, 0);
            background.enabled = false;
            Inactive(matching);
            GameObject resume = Obj("UI Root/ResumeMenu");
            Sprite(resume, "Resume", "Resume");
            Inactive(resume);
            GameObject confetti = Obj("UI Root/Confetti");
            Inactive(confetti);
            GameManager manager = Get<GameManager>();
            Set(manager, "gameMatchingMenu", matching);
            Set(manager, "matchingBG_TweenPosition", background);
            Set(manager, "gameResumeMenu", resume);
            Set(manager, "confettiParticle", confetti);

            GameObject share = Obj("UI Root/ShareMenu");
            Set(share.AddComponent<ShareMenu>(), "text", AddLocalized(share, "Text", "Share+2000").gameObject);
            Inactive(share);
            Inactive(Add<RateWindow>("UI Root/RateWindow").gameObject);

            GameGiftMenu gift = Add<GameGiftMenu>("UI Root/GameGiftMenu");
            Set(gift, "bigMoney", Sprite(gift.gameObject, "BigMoney", "BigMoney").gameObject);
            UILabel count = Label(gift.gameObject, "Count", "");
            Set(gift, "getMoneyCount_UILabel", count);
            Set(gift, "getMoneyCount_TweenScale", count.gameObject.AddComponent<TweenScale>());
            Set(gift, "backButton", Sprite(gift.gameObject, "Back", "Back").gameObject);
            TweenPosition[] coins = new TweenPosition[5];
            for (int i = 0; i < coins.Length; i++)
            {
                coins[i] = Add<TweenPosition>(gift.gameObject, "Coin" + i);
                coins[i].gameObject.AddComponent<UISprite>().spriteName = "Coin";
                Inactive(coins[i].gameObject);
            }
            Set(gift, "smallMoney_TweenPositions", coins);
            Inactive(count.gameObject);
            Inactive(Obj(gift.gameObject, "Back"));
            Inactive(gift.gameObject);

            GameTutorial tutorial = Add<GameTutorial>("UI Root/GameTutorial");
            Set(tutorial, "tutorials_cn", Steps(tutorial.gameObject, "cn"));
            Set(tutorial, "tutorials_en", Steps(tutorial.gameObject, "en"));
        }

        static Tutorial[] Steps(GameObject parent, string language)
        {
            Tutorial[] steps = new Tutorial[3];
            for (int i = 0; i < steps.Length; i++)
            {
                string name = "Tutorial_" + language + "_" + (i + 1);
                steps[i] = Add<Tutorial>(parent, name);
                steps[i].gameObject.AddComponent<UISprite>().spriteName = name;
                steps[i].endButton = Sprite(steps[i].gameObject, "End", "Next").gameObject;
                steps[i].endButton.SetActive(false);
                steps[i].gameObject.SetActive(false);
            }
            return steps;
        }

        static UILabel AddLocalized(GameObject parent, string path, string key)
        {
            UILabel label = Label(parent, path, "");
            label.gameObject.AddComponent<UILocalize>().key = key;
            return label;
        }
    }
}
