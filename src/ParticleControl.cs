/*
 * Returns a particle effect to the GamePool pool that matches its particleType, or destroys it for
 * ItemBeHitParticle. Active with no argument schedules that after duration seconds, while the
 * parented overload only attaches and centres the effect.
 */
using UnityEngine;
using PathologicalGames;

public class ParticleControl : MonoBehaviour {

	[SerializeField]
	ParticleType particleType;

	[SerializeField]
	int duration=2;

	public void Active()
	{
		DelayRecycle();
	}

	public void Active(Transform parent)
	{
		transform.parent=parent;
		transform.localPosition=Vector3.zero;
	}

	public void DelayRecycle()
	{
		// Invoke takes seconds, so the default of 2 recycles the effect two seconds after this
		// call.
		Invoke("Recycle",duration);
	}

	public void Recycle()
	{
		switch(particleType)
		{
		case ParticleType.Tree:
			GamePool.treeParticlePool.Recycle(this.gameObject);
			break;
		case ParticleType.BulletSmoke:
			GamePool.bulletSmokePool.Recycle(this.gameObject);
			break;
		case ParticleType.Spark:
			GamePool.sparkParticlePool.Recycle(this.gameObject);
			break;
		case ParticleType.Explosion:
			GamePool.explosionPool.Recycle(this.gameObject);
			break;
		case ParticleType.RocketSmoke:
			GamePool.rocketSmokePool.Recycle(this.gameObject);
			break;
		case ParticleType.SprayOfWater:
			GamePool.sprayOfWaterPool.Recycle(gameObject);
			break;
		case ParticleType.ItemBeHitParticle:
			Destroy(this.gameObject);
			break;
		}
	}
}
