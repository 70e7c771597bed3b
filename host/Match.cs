// The host's scene, part four: the prefabs and wiring a match uses (cars, weapons, bullets, items,
// the pools of GamePool, the in-match interface pieces). Models are empty objects; meshes and
// particles are the placeholder art.
using UnityEngine;

namespace Host
{
    public sealed partial class Scene
    {
        GameObject[] carPrefabs;
        GameObject expLightPoint;

        void BuildMatch()
        {
            GameManager manager = Get<GameManager>();
            GamePlayingMenu hud = Get<GamePlayingMenu>();
            GotStarsUI stars = Add<GotStarsUI>(hud.gameObject, "Stars");
            Set(stars, "scoreAndStar_UILabel", Label(stars.gameObject, "Label", ""));
            hud.gotStarsUI = stars;
            hud.lvAndExpUI = LevelBar(hud.gameObject, "Level");
            Set(manager, "nowSurvivorCount_UIlabel", Label(hud.gameObject, "Survivors", ""));

            WeaponsAndItemsDepot depot = Get<WeaponsAndItemsDepot>();
            for (int lv = 1; lv <= 15; lv++) Set(depot, "lv" + lv + "Weapon", Weapon(lv));
            depot.heartItem = Item("Heart", GameItemType.Heart, 3f);
            GameObject heartModel = Obj(depot.heartItem, "Model");
            GameItemEffect bob = heartModel.AddComponent<GameItemEffect>();
            Set(bob, "tweenPosition", heartModel.AddComponent<TweenPosition>());
            Set(bob, "effect", System.Enum.ToObject(FindField(typeof(GameItemEffect), "effect").FieldType, 2));
            depot.expLightPointSign = Item("ExpLightPointSign", GameItemType.ExpLightPointSign, 3f);
            depot.threeShotWeapon_01_Item = Item("ThreeShotWeaponItem", GameItemType.Weapon, 3f);
            Set(depot.threeShotWeapon_01_Item.GetComponent<GameItem>(), "weaponType", WeaponType.Lv7);
            depot.fiveShotWeapon_01_Item = Item("FiveShotWeaponItem", GameItemType.Weapon, 3f);
            Set(depot.fiveShotWeapon_01_Item.GetComponent<GameItem>(), "weaponType", WeaponType.Lv13);
            expLightPoint = Item("ExpLightPoint", GameItemType.ExpLightPoint, 1.5f);
            Set(expLightPoint.AddComponent<ExpLightPoint>(), "gameItem", expLightPoint.GetComponent<GameItem>());

            // The map is 4000 x 4000: things spawn anywhere from 100 to 3900.
            foreach (Component creater in new Component[] { Get<ExpCreater>(), Get<HeartCreater>(), Get<CarCreater>() })
            {
                Set(creater, "instantiateRangeX", new Vector2(100, 3900));
                Set(creater, "instantiateRangeZ", new Vector2(100, 3900));
            }

            carPrefabs = new GameObject[Cars.Length];
            for (int i = 0; i < Cars.Length; i++) carPrefabs[i] = Car(i);
            Set(Get<PlayerCreater>(), "car_Prefabs", carPrefabs);
            Set(Get<CarCreater>(), "cars", carPrefabs);
            leftEmpty.Add("PlayerCreater.nowCar");
            leftEmpty.Add("HpUI.hpValue_UISlider");

            // The pools in the order GamePool reads them.
            GameObject[] pooled =
            {
                Bullet("Bullet_S", false), Particle("Spark", ParticleType.Spark), Particle("BulletSmoke", ParticleType.BulletSmoke),
                Particle("Explosion", ParticleType.Explosion), PlaneUIs(), FlagUI(), Particle("TreeParticle", ParticleType.Tree),
                Rocket(), Particle("RocketSmoke", ParticleType.RocketSmoke), Particle("SprayOfWater", ParticleType.SprayOfWater),
                Bullet("Bullet_J", true), expLightPoint,
            };
            int[] counts = { 60, 10, 10, 10, 10, 20, 10, 10, 10, 5, 10, 200 };
            GamePool pool = Add<GamePool>("Game/GamePool");
            pool.gameObjectPools = new GameObjectPool[pooled.Length];
            for (int i = 0; i < pooled.Length; i++)
            {
                GameObjectPool p = Add<GameObjectPool>(pool.gameObject, pooled[i].name + "Pool");
                p.objPrefab = pooled[i];
                p.initializationCount = counts[i];
                p.maxInitializationCount = counts[i] * 2;
                pool.gameObjectPools[i] = p;
            }
        }

        static LvAndExpUI LevelBar(GameObject parent, string name)
        {
            LvAndExpUI level = Add<LvAndExpUI>(parent, name);
            Set(level, "lv_UILabel", Label(level.gameObject, "Level", ""));
            UISlider_Mask bar = Add<UISlider_Mask>(level.gameObject, "Exp");
            Set(bar, "uiPanel", bar.gameObject.AddComponent<UIPanel>());
            bar.originOffsetX = 100f;
            return level;
        }

        /// <summary>A car: Rigidbody root with its scripts, a body collider, a pickup trigger and two fire-control turrets.</summary>
        GameObject Car(int index)
        {
            GameObject car = Prefab("Car0" + (index + 1));
            Rigidbody body = car.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            Car script = car.AddComponent<Car>();
            car.AddComponent<CarAudio>();
            PlaneController controller = car.AddComponent<PlaneController>();
            FunnelSystem funnels = car.AddComponent<FunnelSystem>();
            car.AddComponent<CarUIs>();
            Turbo turbo = car.AddComponent<Turbo>();
            Set(turbo, "gasolineConsumeSpeed", 0.5f);
            GameObject crash = Obj(car, "CrashAudioTrigger");
            crash.layer = SensorLayer;
            Box(crash, new Vector3(7, 5, 9), true);
            crash.AddComponent<CrashAudioTrigger>();
            GameObject spray = Obj(car, "SprayOfWaterTrigger");
            spray.layer = SprayLayer;
            Box(spray, new Vector3(4, 4, 6), true);
            GameObject splash = Prefab("CarSprayOfWater");
            if (splash.GetComponent<SprayOfWater>() == null) splash.AddComponent<SprayOfWater>();
            CarSprayOfWaterTrigger sprayTrigger = spray.AddComponent<CarSprayOfWaterTrigger>();
            Set(sprayTrigger, "sprayOfWater_Prefab", splash);
            Set(sprayTrigger, "audioClip2", Clip("sprayOfWater"));

            FireControlSystem fire = FireControl(car, "FireControlSystem", false);
            FireControlSystem props = FireControl(car, "FireControlSystem_Props", true);
            GameObject carBody = Obj(car, "CarBody");
            carBody.tag = "CarBody";
            Box(carBody, new Vector3(6, 4, 8), false);
            GameObject absorbers = Obj(car, "Absorbers");
            absorbers.tag = "Absorbers";
            absorbers.layer = PickupLayer;
            absorbers.AddComponent<SphereCollider>().radius = 30f;
            absorbers.GetComponent<SphereCollider>().isTrigger = true;

            GameObject model = Obj(car, "CarCore/Model");
            model.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse")) { name = "CarPaint" };
            PlaneModelEffect effect = model.AddComponent<PlaneModelEffect>();
            Set(effect, "myRenderer", model.GetComponent<MeshRenderer>());
            TurboEffect turboEffect = Add<TurboEffect>(car, "CarCore/TurboEffect");
            Set(turboEffect, "turboParticles", new[] { Add<ParticleSystem>(turboEffect.gameObject, "Flame") });

            Set(script, "flagType", (FlagType)((int)FlagType.Plane01 + index));
            Set(script, "carCore", Obj(car, "CarCore").transform);
            Set(script, "ignitionPoint", Obj(car, "CarCore/IgnitionPoint").transform);
            Set(script, "ignitionPoint_Prefab", Particle("IgnitionFire", ParticleType.Explosion));
            script.maxHp = Cars[index].hp;
            Set(script, "hitRate", 100);
            Set(script, "shotInterval", 0.2f);
            Set(script, "turbo", turbo);
            Set(script, "planeModelEffect", effect);
            script.fireControlSystem = fire;
            script.fireControlSystem_Props = props;
            script.nowLv = 1;
            Set(script, "maxLv", Cars[index].maxLevel);
            Set(script, "maxAmmoCount", 20);
            Set(script, "bulletSpeed", 150);

            Set(controller, "planeModel", model.transform);
            Set(controller, "maxSpeed", 40f + 2 * index);
            Set(controller, "turboSpeed", 80f);
            Set(controller, "acceleration", 60f);
            Set(controller, "turboEffect", turboEffect);

            GameObject drone = Prefab("Funnel");
            if (drone.GetComponent<Funnel>() == null) drone.AddComponent<Funnel>().model = Obj(drone, "Model").transform;
            Set(funnels, "funnel_Prefab", drone);
            foreach (string slots in new[] { "funnelPoints_odd", "funnelPoints_even", "funnelPoints_odd_LookAtPoint", "funnelPoints_even_LookAtPoint" })
            {
                FunnelPoints points = Add<FunnelPoints>(car, "FunnelOffset/" + slots);
                points.funnelPoints = new Transform[15];
                for (int i = 0; i < points.funnelPoints.Length; i++)
                {
                    points.funnelPoints[i] = Obj(points.gameObject, "Point" + i).transform;
                    Position(points.funnelPoints[i].gameObject, (i % 2 == 0 ? 1 : -1) * (6 + i), 0, slots.Contains("LookAt") ? 40 : -4 - i);
                }
                Set(funnels, slots, points);
            }
            funnels.funnelPoints_Offset = Obj(car, "FunnelOffset").transform;
            return car;
        }

        static FireControlSystem FireControl(GameObject car, string name, bool isPros)
        {
            FireControlSystem fire = Add<FireControlSystem>(car, name);
            fire.gameObject.layer = SensorLayer;
            fire.isPros = isPros;
            fire.sphereCollider = fire.gameObject.AddComponent<SphereCollider>();
            fire.sphereCollider.isTrigger = true;
            Set(fire, "turret", Obj(fire.gameObject, "Turret").transform);
            Set(fire, "aimPoint", Obj(fire.gameObject, "AimPoint").transform);
            Position(Obj(fire.gameObject, "AimPoint"), 0, 0, 30);
            return fire;
        }

        /// <summary>Weapon of a level: a fire point more every three levels, more range with the level.</summary>
        GameObject Weapon(int lv)
        {
            GameObject go = Prefab("Weapon_Lv" + lv);
            Weapon weapon = go.AddComponent<Weapon>();
            go.AddComponent<WeaponAudio>();
            Set(weapon, "weaponType", (WeaponType)(lv - 1));
            Set(weapon, "damage", 3);
            Set(weapon, "reloadingTime", 3f);
            Set(weapon, "maxBandolier", 10);
            weapon.range = 60 + 5 * lv;
            FireEffect flash = Add<FireEffect>(go, "FireEffect");
            Add<ParticleSystem>(flash.gameObject, "Flash");
            Set(weapon, "fireEffects", flash);
            weapon.firePoints = new Transform[1 + (lv - 1) / 3];
            for (int i = 0; i < weapon.firePoints.Length; i++)
            {
                GameObject point = Obj(go, "FirePoint" + i);
                Position(point, (i - (weapon.firePoints.Length - 1) * 0.5f) * 1.5f, 0, 4);
                weapon.firePoints[i] = point.transform;
            }
            return go;
        }

        GameObject Bullet(string name, bool laser)
        {
            GameObject go = Prefab(name);
            go.tag = "Bullet";
            go.layer = ProjectileLayer;
            go.AddComponent<Rigidbody>().useGravity = false;
            SphereCollider ball = go.AddComponent<SphereCollider>();
            ball.isTrigger = true;
            ball.radius = 1f;
            Set(go.AddComponent<Bullet>(), "isLaser", laser);
            return go;
        }

        GameObject Rocket()
        {
            GameObject go = Prefab("Rocket");
            go.tag = "Rocket";
            go.layer = ProjectileLayer;
            go.AddComponent<Rigidbody>().useGravity = false;
            go.AddComponent<SphereCollider>().isTrigger = true;
            GameObject blast = Prefab("AreaDamage");
            blast.layer = ProjectileLayer;
            blast.AddComponent<AreaDamage>();
            blast.AddComponent<Rigidbody>().useGravity = false;
            blast.AddComponent<SphereCollider>().radius = 15f;
            blast.GetComponent<SphereCollider>().isTrigger = true;
            Set(go.AddComponent<Rocket>(), "areaDamage", blast);
            return go;
        }

        GameObject Particle(string name, ParticleType type)
        {
            GameObject go = Prefab(name);
            if (go.GetComponent<ParticleControl>() != null) return go;
            go.AddComponent<ParticleSystem>();
            Set(go.AddComponent<ParticleControl>(), "particleType", type);
            return go;
        }

        /// <summary>An item: a trigger on the pickup layer that cars meet with their body or pickup range.</summary>
        GameObject Item(string name, GameItemType type, float radius)
        {
            GameObject go = Prefab(name);
            go.tag = "Item";
            go.layer = PickupLayer;
            SphereCollider trigger = go.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = radius;
            GameItem item = go.AddComponent<GameItem>();
            Set(item, "gameItemType", type);
            Set(item, "beHitEffect", Particle("ItemBeHitParticle", ParticleType.ItemBeHitParticle));
            return go;
        }

        /// <summary>The name, HP bar, level and crown that float over each car.</summary>
        GameObject PlaneUIs()
        {
            GameObject go = Prefab("PlaneUIs");
            PlaneUIs uis = go.AddComponent<PlaneUIs>();
            Set(uis, "name_UILable", Label(go, "Name", ""));
            HpUI hp = Add<HpUI>(go, "Hp");
            UISlider bar = Add<UISlider>(hp.gameObject, "Bar");
            bar.gameObject.AddComponent<UISprite>().spriteName = "HpBar";
            Set(hp, "hp_UISlider", bar);
            Set(uis, "hpUI", hp);
            Set(uis, "lvAndExpUI", LevelBar(go, "Level"));
            TweenCombo levelUp = Add<TweenCombo>(go, "LevelUp");
            levelUp.gameObject.AddComponent<UISprite>().spriteName = "LevelUp";
            Set(uis, "levelUp_tweenCombo", levelUp);
            Set(uis, "crownUI", Sprite(go, "Crown", "Crown_UI").gameObject);
            GameObject reload = Obj(go, "Reload");
            Set(uis, "reloadUI", reload);
            Set(uis, "reloading_UISprite", Sprite(reload, "Bar", "Reloading"));
            Inactive(levelUp.gameObject);
            Inactive(reload);
            return go;
        }

        /// <summary>The marker at the screen's edge that points at something off screen.</summary>
        GameObject FlagUI()
        {
            GameObject go = Prefab("FlagUI");
            FlagUI flag = go.AddComponent<FlagUI>();
            Set(flag, "uiSprite", Sprite(go, "Icon", ""));
            Set(flag, "arrow_uiSprite", Sprite(go, "Arrow", "Arrow"));
            Set(flag, "flagUI_TweenScale", Add<TweenScale>(go, "Icon"));
            return go;
        }
    }
}
