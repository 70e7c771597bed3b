// The host's scene, part three: the store, the online boards, the in-match HUD and the results menus.
using UnityEngine;

namespace Host
{
    public sealed partial class Scene
    {
        /// <summary>The store's seven cars: name, hp, max level, stunt, coin price (300000 = dollars only), dollar price.</summary>
        static readonly (string name, int hp, int maxLevel, string stunt, int money, float cash)[] Cars =
        {
            ("Car01", 24, 10, "Twin guns", 0, 0f),
            ("Car02", 30, 11, "Drones", 5000, 0.99f),
            ("Car03", 36, 12, "Rapid fire", 10000, 1.99f),
            ("Car04", 42, 13, "Armor", 20000, 2.99f),
            ("Car05", 48, 14, "Long range", 40000, 3.99f),
            ("Car06", 54, 15, "Heavy guns", 300000, 4.99f),
            ("Car07", 60, 15, "All weapons", 300000, 5.99f),
        };

        /// <summary>
        /// Builds the car store under UI Root and fills in its labels, buttons, sounds and video-ad
        /// indicators. It then creates one CarInfo on the showcase and one info panel per entry in
        /// Cars, and adds a drag area that pages through the showcase. The store root is
        /// deactivated only after all of this wiring is done.
        /// </summary>
        void BuildStore()
        {
            CarsStoreMenu store = Add<CarsStoreMenu>("UI Root/CarsStoreMenu");
            GameObject s = store.gameObject;
            // Coin and dollar prices have separate labels, matching the money and cash columns of
            // Cars.
            Set(store, "carNeedMoney_Money_UILabel", Label(s, "Price/Coins/Label", ""));
            Set(store, "carNeedMoney_Cash_UILabel", Label(s, "Price/Dollars/Label", ""));
            Set(store, "playerMoney_UILabel", Label(s, "PlayerMoney", ""));
            Set(store, "buyCarButton", Sprite(s, "BuyButton", "Buy").gameObject);
            Set(store, "chooseCarButton", Sprite(s, "ChooseButton", "Choose").gameObject);
            Set(store, "lockButton", Sprite(s, "LockButton", "Lock").gameObject);
            Set(store, "gotNewCarSound", Clip("gotNewCar"));
            Set(store, "notEnoughMoneySound", Clip("notEnoughMoney"));
            // The watch-video button, its coin label and the ready/no-video pair are wired the
            // same way on the game-over leaderboard menu in BuildResults.
            Set(store, "waterVideo", Sprite(s, "WatchVideo", "WatchVideo").gameObject);
            Set(store, "watchVideoMoney_UILabel", Label(s, "VideoCoins", ""));
            Set(store, "hasAD_GO", Sprite(s, "HasVideo", "VideoReady").gameObject);
            Set(store, "hasNotAD_GO", Sprite(s, "NoVideo", "NoVideo").gameObject);
            // The AD component goes under Game rather than under the store root, so it is not
            // deactivated with the store.
            Add<AD>("Game/AD");

            GameObject showcase = Obj("MenuScene/CarsShowcase");
            CarInfo[] infos = new CarInfo[Cars.Length];
            PlaneInfoUI[] panels = new PlaneInfoUI[Cars.Length];
            // Index i ties everything together: the showcase child is named after Cars[i],
            // Position gets i as x, and the panel name is 1-based. For example, i = 0 gives
            // "Car01" at x 0 with "PlaneInfo1", and i = 6 gives "Car07" at x 6 with "PlaneInfo7".
            for (int i = 0; i < Cars.Length; i++)
            {
                infos[i] = Add<CarInfo>(showcase, Cars[i].name);
                Position(infos[i].gameObject, i, 0, 0);
                infos[i].carName = Cars[i].name;
                infos[i].hp = Cars[i].hp;
                infos[i].maxLevel = Cars[i].maxLevel;
                infos[i].stunt = Cars[i].stunt;
                infos[i].money = Cars[i].money;
                infos[i].cash = Cars[i].cash;
                // The rotation tween is added disabled, so the car does not turn until something
                // enables it.
                infos[i].gameObject.AddComponent<TweenRotation>().enabled = false;
                CarChangeColor paint = infos[i].gameObject.AddComponent<CarChangeColor>();
                // Each car gets a single colour entry, Red, with its own new Diffuse material.
                Set(paint, "carColorInfos", new[] { new CarColorInfo { carColor = CarColor.Red, material = new Material(Shader.Find("Diffuse")) } });
                panels[i] = Add<PlaneInfoUI>(s, "PlaneInfo" + (i + 1));
                // Each panel slides in from x = -400 over 0.3 seconds. The tween starts disabled,
                // so it plays only when started.
                TweenPosition slide = panels[i].gameObject.AddComponent<TweenPosition>();
                slide.from = new Vector3(-400, 0, 0);
                slide.duration = 0.3f;
                slide.enabled = false;
                Set(panels[i], "playIn_TweenPosition", slide);
            }
            // The two arrays are index-aligned: carInfos[i] and planeInfoUIs[i] describe the same
            // car.
            store.carInfos = infos;
            store.planeInfoUIs = panels;
            // GameManager receives the MenuScene root, which is the parent of the showcase built
            // above.
            Set(Get<GameManager>(), "menuScene_GameObjects", Obj("MenuScene"));

            // Touches on the drag area scroll the showcase one car per page.
            GameObject area = Obj(s, "DragArea");
            // The collider's layer, StoreLayer (14), matches the mask given to LDrag below (1 <<
            // 14 = 16384).
            area.layer = StoreLayer;
            Box(area, new Vector3(3.6f, 1.2f, 0.1f), true);
            LDrag drag = area.AddComponent<LDrag>();
            Set(drag, "dragEffect", DragEffect.FastMove);
            Set(drag, "lDragController", Add<LDragController>(s, "DragController"));
            Set(drag, "layer", (LayerMask)(1 << StoreLayer));
            Set(drag, "cam", UICamera);
            Set(drag, "movementTarget", showcase.transform);
            Set(drag, "sound", Clip("pageClick"));
            // With seven cars, min is -6, max is 0 and indexMax is 6. The showcase offset
            // therefore runs from 0 for the first car to -6 for the last, one unit per page, which
            // matches the one-unit spacing of the cars.
            drag.min = -(Cars.Length - 1);
            drag.max = 0;
            drag.indexMax = Cars.Length - 1;
            drag.separationDistance = 1;
            Inactive(s);
        }

        /// <summary>
        /// Both boards share one row prefab. The menu also gets three tab highlights and a
        /// PersonInfo panel that can show stars two ways.
        /// </summary>
        void BuildLeaderboards()
        {
            GameObject row = Prefab("LeaderboardRow");
            // The prefab itself gets a GameOverLeaderboardPlayerInfo, so every row the boards
            // create from it carries one. The returned component is not needed here.
            Row(row);
            GameLeaderboardMenu menu = Add<GameLeaderboardMenu>("UI Root/GameLeaderboardMenu");
            // Board numbers 0 and 1 are what tell the today board and the all-time board apart.
            Set(menu, "theBest_Today_Leaderboard", Board(menu.gameObject, "Today", 0, row));
            Set(menu, "theBest_Total_Leaderboard", Board(menu.gameObject, "AllTime", 1, row));
            // The field names are built as "board_Up0" + i, giving board_Up01 to board_Up03.
            for (int i = 1; i <= 3; i++) Set(menu, "board_Up0" + i, Sprite(menu.gameObject, "Tab" + i, "TabSelected").gameObject);

            // PersonInfo has two star displays: three separate stars, or one count label under
            // ManyStars.
            PersonInfo person = Add<PersonInfo>(menu.gameObject, "PersonInfo");
            GameObject three = Obj(person.gameObject, "ThreeStars");
            UISprite[] stars = new UISprite[3];
            for (int i = 0; i < 3; i++) stars[i] = Sprite(three, "Star" + (i + 1), "Star2");
            Set(person, "stars_UISprites", stars);
            Set(person, "threeStars_GO", three);
            GameObject many = Obj(person.gameObject, "ManyStars");
            Set(person, "starsN_GO", many);
            Set(person, "starsCount_UILabel", Label(many, "Count", ""));
            Inactive(person.gameObject);
            Inactive(menu.gameObject);
        }

        /// <summary>
        /// Adds the row component and its background sprite. This is used for the shared prefab and
        /// for each board's own "Mine" row.
        /// </summary>
        static GameOverLeaderboardPlayerInfo Row(GameObject go)
        {
            GameOverLeaderboardPlayerInfo info = go.AddComponent<GameOverLeaderboardPlayerInfo>();
            Set(info, "bg_UISprite", Sprite(go, "Background", "RowBackground"));
            return info;
        }

        /// <summary>
        /// The name is the child path under parent, and number is stored in leaderboardNum. Rows
        /// are created under List/Rows inside the List panel, while the player's own row sits apart
        /// under Mine. The board is returned already inactive.
        /// </summary>
        Leaderboard Board(GameObject parent, string name, int number, GameObject row)
        {
            Leaderboard board = Add<Leaderboard>(parent, name);
            Set(board, "leaderboardNum", number);
            Set(board, "leaderboardPlayerInfo_Prefab", row);
            Set(board, "uiPanel", Add<UIPanel>(board.gameObject, "List"));
            Set(board, "instantiatePoint", Obj(board.gameObject, "List/Rows").transform);
            Set(board, "myLeaderboardPlayerInfo", Row(Obj(board.gameObject, "Mine")));
            Inactive(board.gameObject);
            return board;
        }

        /// <summary>
        /// Builds the in-match HUD, which is tagged GamePlayingMenu and registered on GameManager.
        /// It holds four fading tips, two combo counters, a live board, an ammo display, the turbo
        /// and fire buttons and the joystick.
        /// </summary>
        void BuildPlayingMenu()
        {
            GamePlayingMenu menu = Tagged<GamePlayingMenu>("UI Root/GamePlayingMenu", "GamePlayingMenu");
            GameObject m = menu.gameObject;
            Set(Get<GameManager>(), "gamePlayingMenu", menu);

            // Each tip is wired to the menu through its tweens. The tips are deactivated only
            // after all four are wired.
            GameObject reloading = Tweened(m, "ReloadingTip", typeof(UISprite), typeof(TweenAlpha));
            reloading.GetComponent<UISprite>().spriteName = "Reloading";
            Set(menu, "tips_Reloading_TweenAlpha", reloading.GetComponent<TweenAlpha>());
            GameObject getItem = Tweened(m, "GetItemTip", typeof(UISprite), typeof(TweenAlpha));
            Set(menu, "tips_GetItem_TweenAlpha", getItem.GetComponent<TweenAlpha>());
            Set(menu, "tips_GetItem_UILabel", Label(getItem, "Label", ""));
            // The money readout has both an alpha tween and a scale tween.
            GameObject money = Tweened(m, "Money", typeof(TweenAlpha), typeof(TweenScale));
            Set(menu, "money_TweenAlpha", money.GetComponent<TweenAlpha>());
            Set(menu, "money_TweenScale", money.GetComponent<TweenScale>());
            Set(menu, "money_UILabel", Label(money, "Label", ""));
            GameObject warning = Tweened(m, "PoisonWarning", typeof(TweenAlpha));
            // The poison-gas warning text is localized. Its outline cycles from red to yellow
            // every 0.5 seconds.
            UILabel warningLabel = AddLocalized(warning, "Label", "LeaveThePoisonGas");
            UILabelOutLineColor outline = warningLabel.gameObject.AddComponent<UILabelOutLineColor>();
            Set(outline, "uiLabel", warningLabel);
            Set(outline, "from", Color.red);
            Set(outline, "to", Color.yellow);
            Set(outline, "duration", 0.5f);
            Set(menu, "warning_LeaveThePoisonGas_TweenAlpha", warning.GetComponent<TweenAlpha>());
            Set(menu, "warning_LeaveThePoisonGas_UILabelOutLineColor", outline);
            foreach (GameObject tip in new[] { reloading, getItem, money, warning }) Inactive(tip);

            // Hits combos die out after 6 seconds and kill combos after 10. The same ComboUI
            // instances are then handed to HitsComboSystem and KillSystem, which BuildSystems
            // creates, so that has to run first.
            Set(menu, "hits_ComboUI", Combo(m, "HitsCombo", 6f));
            Set(menu, "kills_ComboUI", Combo(m, "KillsCombo", 10f));
            Set(Get<HitsComboSystem>(), "comboUI", menu.hits_ComboUI);
            Set(Get<KillSystem>(), "comboUI", menu.kills_ComboUI);

            // The live board has five ranked rows plus one separate row for the player.
            RealTimeLeaderboard board = Add<RealTimeLeaderboard>(m, "LiveBoard");
            RealTimeLeaderboardUI[] rows = new RealTimeLeaderboardUI[5];
            for (int i = 0; i < rows.Length; i++) rows[i] = LiveRow(board.gameObject, "Row" + (i + 1));
            Set(board, "realTimeLeaderboardUIs", rows);
            Set(board, "my_RealTimeLeaderboardUI", LiveRow(board.gameObject, "Mine"));

            // The ammo icon prefab shows a "Bullet" sprite. weaponUI is a public field, so it is
            // assigned directly.
            WeaponUI weapon = Add<WeaponUI>(m, "Ammo");
            GameObject ammo = Prefab("AmmoIcon");
            ammo.AddComponent<UISprite>().spriteName = "Bullet";
            Set(weapon, "ammoUI_Prefab", ammo);
            menu.weaponUI = weapon;

            // The buttons are colliders on the UI layer that touches hit; the stick takes the left half.
            GameObject turbo = Obj(m, "TurboButton");
            // This object is tagged TurboButton as well as being on the UI layer.
            turbo.tag = "TurboButton";
            turbo.layer = UILayer;
            // Turbo sits at (1.5, -0.25) with a 0.3-unit box. Fire sits lower and further left at
            // (1.1, -0.6) with a slightly larger 0.35-unit box.
            Position(turbo, 1.5f, -0.25f, 0);
            Box(turbo, new Vector3(0.3f, 0.3f, 0.1f), true);
            UISprite turboSprite = turbo.AddComponent<UISprite>();
            turboSprite.spriteName = "Turbo";
            Set(turbo.AddComponent<TurboButton>(), "turbo_UISprite", turboSprite);
            Set(menu, "turboButton_UIWidget", turboSprite);
            GameObject fire = Obj(m, "FireButton");
            fire.layer = UILayer;
            Position(fire, 1.1f, -0.6f, 0);
            Box(fire, new Vector3(0.35f, 0.35f, 0.1f), true);
            // The fire widget uses the same child name, FireButton, as the fire collider above.
            Set(menu, "fireButton_UIWidget", Sprite(m, "FireButton", "Fire"));

            // Base and knob start at the same point, (-1.3, -0.55), so the knob begins centred on
            // the base. The stick reads touches through UICamera.
            GameObject stick = Obj(m, "Joystick");
            stick.tag = "Joystick";
            Joystick joystick = stick.AddComponent<Joystick>();
            Set(joystick, "nguiCamera", UICamera);
            joystick.joystick_Texture1 = Sprite(stick, "Base", "JoystickBase").transform;
            joystick.joystick_Texture2 = Sprite(stick, "Knob", "JoystickKnob").transform;
            Position(joystick.joystick_Texture1.gameObject, -1.3f, -0.55f, 0);
            Position(joystick.joystick_Texture2.gameObject, -1.3f, -0.55f, 0);
            Inactive(m);
        }

        /// <summary>
        /// Shake power is fixed at 1 for both combo counters; only the die-out time differs.
        /// </summary>
        static ComboUI Combo(GameObject parent, string name, float dieOutTime)
        {
            ComboUI combo = Add<ComboUI>(parent, name);
            Set(combo, "dieOutTime", dieOutTime);
            Set(combo, "shakePower", 1f);
            return combo;
        }

        /// <summary>
        /// Every visual of a live row sits under a Node child, and that child's transform is given
        /// to the row. The car sprite starts with no sprite name.
        /// </summary>
        static RealTimeLeaderboardUI LiveRow(GameObject parent, string name)
        {
            RealTimeLeaderboardUI row = Add<RealTimeLeaderboardUI>(parent, name);
            GameObject node = Obj(row.gameObject, "Node");
            Set(row, "node", node.transform);
            Set(row, "bg_UISprite", Sprite(node, "Background", "LeaderboardBar_Purple"));
            Set(row, "name_uiLabel", Label(node, "Name", ""));
            Set(row, "score_uiLabel", Label(node, "Score", ""));
            Set(row, "plane_UISprite", Sprite(node, "Car", ""));
            return row;
        }

        /// <summary>
        /// Builds the end-of-match screens: ranking, level result, game-over leaderboard and win.
        /// It also builds the broadcast system, and finally adds the GameOverMenu and RewardsMenu
        /// components. Each screen is left inactive.
        /// </summary>
        void BuildResults()
        {
            RankingMenu ranking = Add<RankingMenu>("UI Root/RankingMenu");
            Set(ranking, "tapToContinue", Sprite(ranking.gameObject, "Continue", "TapToContinue").gameObject);
            Set(ranking, "newScoreUI", Sprite(ranking.gameObject, "NewBest", "NewBest").gameObject);
            // The Continue prompt is wired first and then hidden, so the menu holds a reference to
            // an inactive object.
            Inactive(Obj(ranking.gameObject, "Continue"));
            Inactive(ranking.gameObject);

            LevelMenu level = Add<LevelMenu>("UI Root/LevelMenu");
            GameObject l = level.gameObject;
            Set(level, "tapToContinue", Sprite(l, "Continue", "TapToContinue").gameObject);
            Set(level, "tapToContinue_GoToRateWindow", Sprite(l, "ContinueToRate", "TapToContinue").gameObject);
            Inactive(Obj(l, "Continue"));
            Inactive(Obj(l, "ContinueToRate"));
            UILabel levelName = Label(l, "LevelName", "");
            Set(level, "levelName_UILocalize", levelName.gameObject.AddComponent<UILocalize>());
            GameObject fewStars = Obj(l, "Stars");
            TweenCombo[] stars = new TweenCombo[3];
            GameObject[] grey = new GameObject[3];
            // Each index pairs a grey placeholder ("Star2") with an animated filled star ("Star1")
            // of the same number.
            for (int i = 0; i < 3; i++)
            {
                grey[i] = Sprite(fewStars, "Empty" + (i + 1), "Star2").gameObject;
                stars[i] = Add<TweenCombo>(fewStars, "Star" + (i + 1));
                stars[i].gameObject.AddComponent<UISprite>().spriteName = "Star1";
            }
            Set(level, "star_TweenCombos", stars);
            Set(level, "star_GreyGOs", grey);
            // These are two alternative star displays: a row of up to three stars, or a single
            // star with a count label under ManyStars.
            Set(level, "lessThan43Stars_UI", fewStars);
            GameObject manyStars = Obj(l, "ManyStars");
            Set(level, "moreThan43Stars_UI", manyStars);
            Set(level, "moreThanStars_TweenCombo", Add<TweenCombo>(manyStars, "Star"));
            Set(level, "starsCount_UILabel", Label(manyStars, "Count", ""));

            PlayerAverageMessage messages = Add<PlayerAverageMessage>(l, "Messages");
            // Slots alternate sides: odd slots slide in from x = -300 and even slots from x = 300.
            // So Message1 comes from the left and Message2 from the right. Field names run from
            // message_TweenPosition_01 to _04.
            for (int i = 1; i <= 4; i++)
            {
                GameObject slot = Tweened(messages.gameObject, "Message" + i, typeof(TweenPosition));
                Set(messages, "message_TweenPosition_0" + i, slot.GetComponent<TweenPosition>());
                Set(messages, "message_UILabel_0" + i, Label(slot, "Label", ""));
                slot.GetComponent<TweenPosition>().from = new Vector3(i % 2 == 1 ? -300 : 300, 0, 0);
                slot.GetComponent<TweenPosition>().enabled = false;
            }
            Inactive(messages.gameObject);
            Inactive(l);

            GameOverLeaderboardMenu over = Add<GameOverLeaderboardMenu>("UI Root/GameOverLeaderboardMenu");
            GameObject o = over.gameObject;
            Set(over, "gameOverLeaderboardPlayerInfo_Prefab", Obj("Prefabs/LeaderboardRow"));
            Set(over, "instantiatePoint", Obj(o, "Rows").transform);
            Set(over, "myGameOverLeaderboardPlayerInfo", Row(Obj(o, "Mine")));
            // The gift pair holds a FreeGift sprite and a waiting object; the waiting object
            // carries the localized countdown label.
            GameObject gift = Sprite(o, "FreeGift", "FreeGift").gameObject;
            GameObject waiting = Obj(o, "FreeGiftWaiting");
            Set(over, "hasGift_GO", gift);
            Set(over, "hasNotGift_GO", waiting);
            Set(over, "getNextFreeGiftLeftTime_UILabel", AddLocalized(waiting, "Countdown", ""));
            Set(over, "waterVideo", Sprite(o, "WatchVideo", "WatchVideo").gameObject);
            Set(over, "watchVideoMoney_UILabel", Label(o, "VideoCoins", ""));
            Set(over, "hasAD_GO", Sprite(o, "HasVideo", "VideoReady").gameObject);
            Set(over, "hasNotAD_GO", Sprite(o, "NoVideo", "NoVideo").gameObject);
            // The menu is given the UILocalize on the label that AddLocalized returns, not the
            // label itself.
            Set(over, "share_UILocalize", AddLocalized(o, "Share", "Share").GetComponent<UILocalize>());
            Inactive(o);

            GameWinMenu win = Add<GameWinMenu>("UI Root/GameWinMenu");
            GameObject w = win.gameObject;
            // The win title has a sprite, an alpha tween and a scale tween. It fades from 0 to 1
            // with no delay.
            GameObject title = Tweened(w, "Win", typeof(UISprite), typeof(TweenAlpha), typeof(TweenScale));
            title.GetComponent<UISprite>().spriteName = "Win";
            TweenAlpha appear = title.GetComponent<TweenAlpha>();
            appear.from = 0f;
            appear.to = 1f;
            appear.delay = 0f;
            Set(win, "win", title);
            // Despite their _UILabel names, these two fields receive sprite GameObjects. Both
            // language titles start inactive.
            Set(win, "win_cn_UILabel", Sprite(title, "Title_cn", "Win_cn").gameObject);
            Set(win, "win_en_UILabel", Sprite(title, "Title_en", "Win_en").gameObject);
            Inactive(Obj(title, "Title_cn"));
            Inactive(Obj(title, "Title_en"));
            UILabel total = Label(w, "PlayerMoney", "");
            // Both money labels get a disabled scale tween, which stays idle until something
            // starts it.
            total.gameObject.AddComponent<TweenScale>().enabled = false;
            Set(win, "playerMoney_UILabel", total);
            UILabel reward = Label(w, "AddMoney", "Coins");
            reward.gameObject.AddComponent<TweenScale>().enabled = false;
            Set(win, "add_playerMoney_UILabel", reward);
            Set(win, "buttons", Sprite(w, "Buttons", "Buttons").gameObject);
            Inactive(w);

            BroadcastSystem broadcast = Tagged<BroadcastSystem>("UI Root/BroadcastSystem", "BroadcastSystem");
            // A message shows for three seconds, fades out in one, then goes.
            GameObject message = Prefab("BroadcastMessage");
            Set(broadcast, "broadcastMessage_Prefab", message.AddComponent<UILabel>());
            TweenAlpha fade = message.AddComponent<TweenAlpha>();
            fade.to = 0f;
            fade.delay = 3f;
            // When the fade finishes, it calls DestroyMessage on a BroadcastMessage on the same
            // prefab, so each copy removes itself.
            fade.onFinished.Add(new EventDelegate { target = message.AddComponent<BroadcastMessage>(), methodName = "DestroyMessage" });
            // The kill message shows a localized "Kill" text between the killer's and the victim's
            // labels.
            GameObject kill = Obj(broadcast.gameObject, "KillMessage");
            Set(broadcast, "killUI", kill);
            Set(broadcast, "killMessage_UILocalize", AddLocalized(kill, "Kind", "Kill").GetComponent<UILocalize>());
            Set(broadcast, "killer_UILabel", Label(kill, "Killer", ""));
            Set(broadcast, "Dead_UILabel", Label(kill, "Dead", ""));
            Inactive(kill);

            // Both roots are deactivated before their components are added. In Unity, components
            // added to an inactive object do not run Awake until the object is first activated.
            foreach (string menu in new[] { "GameOverMenu", "RewardsMenu" }) Inactive(Obj("UI Root/" + menu));
            Add<GameOverMenu>("UI Root/GameOverMenu");
            Add<RewardsMenu>("UI Root/RewardsMenu");
        }
    }
}
