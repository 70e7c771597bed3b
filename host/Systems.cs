// The host's scene, part one: the always-present systems and the game camera.
using UnityEngine;

namespace Host
{
    public sealed partial class Scene
    {
        /// <summary>Layers the scene's colliders use; the layer matrix keeps projectiles, pickups and sensors apart.</summary>
        public const int UILayer = 8, PickupLayer = 9, ProjectileLayer = 10, SensorLayer = 11, ZoneLayer = 12, GroundLayer = 13, StoreLayer = 14;

        /// <summary>
        /// Holds the background music source that BuildSystems creates. Show uses it to tell music
        /// apart from other sounds.
        /// </summary>
        public AudioSource Music { get; private set; }
        /// <summary>
        /// Show skips the UI camera's parent subtree while this camera is disabled.
        /// </summary>
        public Camera UICamera { get; private set; }

        /// <summary>
        /// Sets up the layer collision rules, the Game root and its systems, the background music,
        /// and the top-down game camera with its listeners.
        /// </summary>
        void BuildSystems()
        {
            // Collisions are turned off for each listed pair, for example projectiles against
            // pickups. Sensors also ignore other sensors. Any pair not listed keeps Unity's
            // default and collides.
            foreach (var (a, b) in new[] { (ProjectileLayer, PickupLayer), (ProjectileLayer, SensorLayer), (ProjectileLayer, ZoneLayer),
                                           (PickupLayer, SensorLayer), (PickupLayer, ZoneLayer), (SensorLayer, SensorLayer), (SensorLayer, ZoneLayer) })
                Physics.IgnoreLayerCollision(a, b, true);

            // The project's script order runs GameInitialize first, then the language choice.
            GameObject game = Obj("Game");
            game.AddComponent<GameInitialize>();
            game.AddComponent<ChooseSystemLanguage>();

            // Tagged systems can be found by tag. BuildPlayingMenu later fetches KillSystem and
            // HitsComboSystem to give them their combo UIs.
            Tagged<GameManager>("Game/GameManager", "GameManager");
            Tagged<GameNetwork>("Game/GameNetwork", "GameNetwork");
            Add<FreeGiftTimer>("Game/FreeGiftTimer");

            GameBGM bgm = Add<GameBGM>("Game/GameBGM");
            Music = bgm.gameObject.AddComponent<AudioSource>();
            // The music source starts silent, with the menu track already loaded.
            Music.volume = 0f;
            AudioClip menuBGM = Clip("menuBGM");
            Music.clip = menuBGM;
            Set(bgm, "myAudioSource", Music);
            Set(bgm, "menuBGM", menuBGM);
            Set(bgm, "gameBGM", Clip("gameBGM"));

            Add<AmbientSystem>("Game/AmbientSystem");
            Add<RECTools>("Game/RECTools");
            Add<BackgroundManagement>("Game/BackgroundManagement");
            Add<GameFrameSetting>("Game/GameFrameSetting");
            Tagged<KillSystem>("Game/KillSystem", "KillSystem");
            Tagged<HitsComboSystem>("Game/HitsComboSystem", "HitsComboSystem");
            Tagged<StarsSystem>("Game/StarsSystem", "StarsSystem");
            Tagged<AITaskSystem>("Game/AITaskSystem", "AITaskSystem");
            Tagged<WeaponsAndItemsDepot>("Game/WeaponsAndItemsDepot", "WeaponsAndItemsDepot");
            Tagged<HeartCreater>("Game/HeartCreater", "HeartCreater");
            Tagged<ExpCreater>("Game/ExpCreater", "ExpCreater");
            Add<CarCreater>("Game/CarCreater");
            Add<PlayerCreater>("Game/PlayerCreater");
            Add<GameResetSystem>("Game/GameResetSystem");
            Add<SimulationEventSystem>("Game/SimulationEventSystem");
            Add<GameTimeSystem>("Game/GameTimeSystem");
            Add<DistrictSystem>("Game/DistrictSystem");

            GameObject camera = Obj("GameCamera");
            camera.tag = "GameCamera";
            GameCamera gameCamera = camera.AddComponent<GameCamera>();
            camera.AddComponent<Blur>().enabled = false;
            GameObject mainCamera = Obj("GameCamera/Main Camera");
            mainCamera.tag = "MainCamera";
            // The main camera sits 100 units up, turned 90 degrees about x so it looks straight
            // down, with an orthographic size of 18.
            Camera main = mainCamera.AddComponent<Camera>();
            main.orthographicSize = 18f;
            Position(mainCamera, 0, 100, 0);
            mainCamera.transform.localEulerAngles = new Vector3(90, 0, 0);
            Set(gameCamera, "myCamera", main);
            AudioListener gameListener = Add<AudioListener>("GameCamera/AudioListener");
            // The game listener starts disabled. GameManager receives both this listener and a
            // separate menu listener.
            gameListener.enabled = false;
            Set(gameCamera, "audioListener", gameListener.transform);
            leftEmpty.Add("GameCamera.player");

            GameManager manager = Get<GameManager>();
            Set(manager, "gameCamera", gameCamera);
            Set(manager, "audioListener_Game", gameListener);
            Set(manager, "audioListener_Menu", Add<AudioListener>("Game/MenuAudioListener"));
        }

        /// <summary>
        /// Adds T at the given path and tags its object. In Unity, the tag has to exist in the
        /// project's tag list, or setting it throws.
        /// </summary>
        T Tagged<T>(string path, string tag) where T : Component
        {
            T component = Add<T>(path);
            component.gameObject.tag = tag;
            return component;
        }
    }
}
