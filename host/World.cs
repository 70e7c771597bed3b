// The host's scene, part five: the world around a match. The 4000 x 4000 map is a 4 x 4 grid of map
// sections that build their pieces (ground, water, decoration) by distance. The ground's top lies at
// height 90, under the plants' rays from 100; cars and pickups move at height 200, so the world's
// triggers are tall columns that reach both.
using UnityEngine;

namespace Host
{
    public sealed partial class Scene
    {
        public const int WaterLayer = 15, SprayLayer = 16;
        const float Column = 600f;

        void BuildWorld()
        {
            for (int layer = 0; layer < 32; layer++)
            {
                if (layer != WaterLayer) Physics.IgnoreLayerCollision(SprayLayer, layer, true);
                if (layer != 0 && layer != SprayLayer) Physics.IgnoreLayerCollision(WaterLayer, layer, true);
            }

            GameObject world = Obj("GameScene");
            Set(Get<GameManager>(), "gameScene_GameObjects", world);
            Inactive(world);
            GameCamera camera = Get<GameCamera>();

            CloudSystem clouds = Add<CloudSystem>("Game/CloudSystem");
            GameObject cloud = Prefab("Cloud");
            Set(cloud.AddComponent<Cloud>(), "moveDirection", new Vector3(1, 0, 0.3f));
            Set(clouds, "cloudPrefabs", new[] { cloud });
            Set(clouds, "gameCamera", camera.transform);
            Set(clouds, "maxCount", 6);

            // Map sections: ground first, then water, bubbles and decoration, built nearest first.
            // Map.Initialize builds first and keeps the ground pieces it knows by name.
            GameObject lawn = Ground("Lawn", "Lawn"), desert = Ground("Desert", "Desert"),
                mountain = Ground("Lawn(400X400)", "Mountain"), beach = Ground("Env_Beach_Straight", "Sandbeach");
            GameObject water = Piece("Env_Water_Tile_01", WaterLayer, new Vector3(200, Column, 200));
            water.AddComponent<Water>();
            GameObject bubbles = Piece("QiPao", ZoneLayer, new Vector3(60, Column, 60));
            Set(bubbles.AddComponent<QiPao>(), "particleSystem", bubbles.AddComponent<ParticleSystem>());
            GameObject windmill = Prefab("Windmill");
            Add<SimpleRotate>(windmill, "Rotor").axis = SimpleRotate.Axis.Z;
            GameObject buoy = Prefab("Buoy");
            buoy.AddComponent<PerlinNoise>().flyHeight = 1f;
            GameObject barrel = Prefab("Barrel");
            barrel.AddComponent<Rigidbody>().useGravity = false;
            barrel.AddComponent<GameObjectRight>();

            MapsManager maps = Add<MapsManager>(world, "Maps");
            maps.map2DArray = new Map2DArray[4];
            GameObject[] grounds = { lawn, desert, mountain, beach };
            for (int x = 0; x < 4; x++)
            {
                maps.map2DArray[x] = new Map2DArray { arrayName = "Column" + x, maps = new Map[4] };
                for (int z = 0; z < 4; z++)
                {
                    Map map = Add<Map>(maps.gameObject, "Map_" + x + "_" + z);
                    Position(map.gameObject, 500 + 1000 * x, 0, 500 + 1000 * z);
                    GameObject ground = grounds[(x + z) % 4];
                    // A lake lies by the top edge, in reach of the cars, which keep within 670-3330 x 360-3460.
                    map.prefabInstantiaInfos = new[]
                    {
                        new PrefabInstantiaInfo(new Vector3(0, 89.5f, 0), Vector3.zero, new Vector3(1000, 1, 1000), ground, map.gameObject),
                        new PrefabInstantiaInfo(new Vector3(0, 0, z == 3 && (x == 1 || x == 2) ? -200 : -5000), Vector3.zero, Vector3.one, water, map.gameObject),
                        new PrefabInstantiaInfo(new Vector3(-300, 0, 300), Vector3.zero, Vector3.one, bubbles, map.gameObject),
                        new PrefabInstantiaInfo(new Vector3(-200, 0, -200), Vector3.zero, Vector3.one, windmill, map.gameObject),
                        new PrefabInstantiaInfo(new Vector3(200, 0, 200), Vector3.zero, Vector3.one, buoy, map.gameObject),
                        new PrefabInstantiaInfo(new Vector3(0, 0, 250), Vector3.zero, Vector3.one, barrel, map.gameObject),
                    };
                    maps.map2DArray[x].maps[z] = map;
                }
            }
            Set(Get<PlayerCreater>(), "mapsManager", maps);
            Set(Get<GameResetSystem>(), "mapsManager", maps);

            // The creater runs from the first match to the last, outside what ResetGame hides.
            PlantAndStoneCreater plants = Add<PlantAndStoneCreater>("Game/PlantAndStoneCreater");
            Set(plants, "layer", (LayerMask)(1 << GroundLayer));
            Set(plants, "tree_Prefabs", new[] { Plant("Tree", true) });
            Set(plants, "cactus_Prefabs", new[] { Plant("Cactus", true) });
            Set(plants, "stone_Prefabs", new[] { Plant("Stone", false) });
            Set(plants, "lawnBuilding_Prefabs", new[] { Plant("House", false) });
            Set(plants, "desertBuilding_Prefabs", new[] { Plant("Hut", false) });
            Set(plants, "sandbeach_Prefab", new[] { Plant("PalmTree", true) });
            Set(Get<GameManager>(), "plantAndStoneCreater", plants);
            Set(Get<GameResetSystem>(), "plantAndStoneCreater", plants);

            // The safe zone: a car that leaves it is poisoned until it comes back.
            PoisonGas gas = Add<PoisonGas>(world, "PoisonGas");
            gas.gameObject.layer = ZoneLayer;
            Position(gas.gameObject, 2000, 0, 2000);
            Box(gas.gameObject, new Vector3(2400, Column, 2400), true);
            SafePoint safePoint = Add<SafePoint>(gas.gameObject, "SafePoint");
            Set(gas, "safePoint", safePoint);
            Set(Get<GameManager>(), "poisonGas", gas);
            Set(Get<SimulationEventSystem>(), "safePoint", safePoint.gameObject);

            Helicopter helicopter = Add<Helicopter>(world, "Helicopter");
            helicopter.followPointRoot = Obj(world, "HelicopterFollowRoot").transform;
            helicopter.followPoint = Obj(world, "HelicopterFollowRoot/Point").transform;
            helicopter.model = Obj(helicopter.gameObject, "Model").transform;
            helicopter.flyHeight = 240f;
            Position(helicopter.gameObject, 2000, 240, 2000);
            Set(Get<GameManager>(), "helicopter", helicopter);

            // Districts cover the map's quarters, named by their ground.
            DistrictName[] names = { DistrictName.Lawn, DistrictName.Desert, DistrictName.Mountain, DistrictName.Sandbeach };
            for (int i = 0; i < 4; i++)
            {
                District district = Add<District>(world, "District_" + names[i]);
                district.gameObject.layer = ZoneLayer;
                Position(district.gameObject, 1000 + 2000 * (i % 2), 0, 1000 + 2000 * (i / 2));
                Box(district.gameObject, new Vector3(2000, Column, 2000), true);
                Set(district, "districtName", names[i]);
            }
        }

        /// <summary>A ground piece: a flat collider, tagged with its ground kind, for the plant raycasts.</summary>
        GameObject Ground(string name, string kind)
        {
            GameObject go = Prefab(name);
            go.tag = kind;
            go.layer = GroundLayer;
            Box(go, new Vector3(1, 1, 1), false);
            return go;
        }

        GameObject Piece(string name, int layer, Vector3 size)
        {
            GameObject go = Prefab(name);
            go.layer = layer;
            Box(go, size, true);
            return go;
        }

        /// <summary>A plant, stone or building that breaks when a car drives into it and comes back later.</summary>
        GameObject Plant(string name, bool isPlant)
        {
            GameObject go = Prefab(name);
            Plant plant = go.AddComponent<Plant>();
            Set(plant, "model", Obj(go, "Model"));
            Set(plant, "boxCollider", Box(go, new Vector3(8, Column, 8), true));
            Set(plant, "isPlant", isPlant);
            Set(plant, "particle", Particle("Debris", ParticleType.ItemBeHitParticle));
            return go;
        }
    }
}
