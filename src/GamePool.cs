/*
 * Exposes the scene's object pools through static fields, so any script can reach, for example,
 * the explosion pool without a scene reference. Awake copies the pools from the inspector array by
 * fixed position.
 */
using UnityEngine;

public class GamePool : MonoBehaviour
{
	public GameObjectPool[] gameObjectPools;


	public static GameObjectPool bullet_S_Pool;
	public static GameObjectPool sparkParticlePool;
	public static GameObjectPool bulletSmokePool;
	public static GameObjectPool explosionPool;
	public static GameObjectPool planeUIsPool;
	public static GameObjectPool flagUIPool;
	public static GameObjectPool treeParticlePool;
	public static GameObjectPool bullet_D_Pool;
	public static GameObjectPool rocketSmokePool;
	public static GameObjectPool sprayOfWaterPool;
	public static GameObjectPool bullet_J_Pool;
	public static GameObjectPool expLightPointPool;

	private void Awake()
	{
		// The inspector array needs at least 12 entries in exactly this order. A shorter array
		// throws at the first missing index and leaves the later fields null.
		bullet_S_Pool = gameObjectPools[0];
		sparkParticlePool = gameObjectPools[1];
		bulletSmokePool = gameObjectPools[2];
		explosionPool = gameObjectPools[3];
		planeUIsPool = gameObjectPools[4];
		flagUIPool = gameObjectPools[5];
		treeParticlePool = gameObjectPools[6];
		bullet_D_Pool = gameObjectPools[7];
		rocketSmokePool = gameObjectPools[8];
		sprayOfWaterPool = gameObjectPools[9];
		bullet_J_Pool = gameObjectPools[10];
		expLightPointPool = gameObjectPools[11];
	}
}
