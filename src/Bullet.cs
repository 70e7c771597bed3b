/*
 * A pooled projectile: Active resets it, sets owner id, damage, speed, size, visual level and
 * layer, and sends it forward. Past maxDistance it slows and shrinks, stops colliding, and is
 * recycled 1.5 s later. Hitting another owner's car damages it and plays a crash sound. Another
 * owner's bullet or rocket, or any tag not listed, ends it; BulletDestroy spawns sparks and
 * recycles it to the pool matching isLaser, once per activation.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public int id;

	[SerializeField]
	float moveSpeed = 90;
	bool move;
	
	private int damage;
	
	bool beDestroy;

	[SerializeField]
	AudioClip crashSound;

	[SerializeField]
	private int duration = 3;
	[SerializeField]
	int maxDistance = 300;

	[SerializeField]
	GameObject[] bulletTextures;

	[SerializeField]
	private bool isLaser;

	private bool isSlowDown;
	
	private float nowMoveDistance; 

	private Transform myTransform;

	private Vector3 myLocalScale;

	private float size;


	public void Active(int id, int damage, float moveSpeed, int lv, int layer,float size)
	{
		myTransform = transform;

		this.id = id;
		this.damage = damage;
		this.moveSpeed = moveSpeed;
		this.size = size;

		collider.enabled = true;
		isSlowDown = false;
		nowMoveDistance = 0;

		myLocalScale = new Vector3(size, size, size);
		myTransform.localScale = myLocalScale;

		SetBulletTexture(lv, layer);

		beDestroy = false;

		move = true;

		rigidbody.velocity = transform.forward * moveSpeed;
	}
	
	void BulletDestroy()
	{
		if (! beDestroy)
		{
			CancelInvoke("BulletDestroy");
			
			beDestroy = true;
			
			GamePool.sparkParticlePool.Spawn(transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();
			

				if (!isLaser)
			{
				GamePool.bullet_S_Pool.Recycle(gameObject);
			}
			else
			{
				GamePool.bullet_J_Pool.Recycle(gameObject);
			}
		}
	}

	void FixedUpdate()
	{
		// Distance is estimated from speed times the fixed step, not measured from the position.
		nowMoveDistance += moveSpeed * Time.fixedDeltaTime;

		if (nowMoveDistance >= maxDistance)
		{
			// Once past maxDistance, speed and size decay toward zero each step.
			moveSpeed = Mathf.Lerp(moveSpeed, 0, Time.fixedDeltaTime);

			size = Mathf.Lerp(size, 0, Time.fixedDeltaTime);

			myLocalScale.x = size;
			myLocalScale.y = size;
			myLocalScale.z = size;

			myTransform.localScale = myLocalScale;

			// isSlowDown makes this block run once per activation, although the decay goes on
			// every step.
			if (!isSlowDown)
			{
				isSlowDown = true;

				collider.enabled = false;

				CancelInvoke("BulletDestroy");
				Invoke("BulletDestroy", 1.5f);
			}
		}

		// Velocity is reassigned every step along the current forward direction, so the decayed
		// speed takes effect.
		rigidbody.velocity = transform.forward * moveSpeed;
	}



	void OnTriggerEnter(Collider other)
	{
		if (!beDestroy)
		{
			switch (other.tag)
			{
				case "CarBody":
					Car otherCar = other.attachedRigidbody.GetComponent<Car>();

					if (id != otherCar.id)
					{
						otherCar.BeHit(damage, id);

						AudioManager.PlayAudioClip_OneShot(crashSound, transform.position, 30, 1f);

						BulletDestroy();
					}
					break;
				case "Bullet":
					Bullet bullet = other.GetComponent<Bullet>();

					if (bullet.id != id)
					{
						BulletDestroy();
					}

					break;
				case "Rocket":

					Rocket rocket = other.GetComponent<Rocket>();

					if (rocket.id != id)
					{
						BulletDestroy();
					}
					break;
				case "SoundTrigger":
				case "River":
				case "Item":
				case "Grenade":
				case "QiPaoTrigger":
					break;
				default:
					BulletDestroy();
					break;
			}
		}
	}

	void SetBulletTexture(int lv, int layer)
	{
		for (int i = 0; i < bulletTextures.Length; i++)
		{
			// Level lv shows texture index lv − 1 and hides the rest, so a level of 0 or one above
			// the array length shows none.
			GameObjectActive(bulletTextures[i], lv - 1 == i);
			bulletTextures[i].layer = layer;
		}
	}

	void GameObjectActive(GameObject go, bool active)
	{
		if (go.activeSelf != active)
		{
			go.SetActive(active);
		}
	}
}
