// The host's scene, part four: the prefabs and wiring a match uses.
using UnityEngine;

namespace Host
{
    public sealed partial class Scene
    {
        void BuildMatch()
        {
            GamePool pool = Add<GamePool>("Game/GamePool");
            GameObjectPool[] pools = new GameObjectPool[12];
            for (int i = 0; i < pools.Length; i++)
            {
                pools[i] = Add<GameObjectPool>(pool.gameObject, "Pool" + i);
                pools[i].objPrefab = Prefab("Pooled" + i);
            }
            pool.gameObjectPools = pools;
        }

        void BuildWorld()
        {
            Set(Get<GameManager>(), "gameScene_GameObjects", Obj("GameScene"));
            Inactive(Obj("GameScene"));
            CloudSystem clouds = Add<CloudSystem>("Game/CloudSystem");
            GameObject cloud = Prefab("Cloud");
            cloud.AddComponent<Cloud>();
            Set(clouds, "cloudPrefabs", new[] { cloud });
            Set(clouds, "gameCamera", Get<GameCamera>().transform);
        }
    }
}
