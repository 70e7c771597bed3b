/*
 * Damages each car whose body trigger enters this area, except the car whose id matches the owner
 * id. After 0.1 s it spawns an explosion effect and destroys itself. Active must be called first
 * to set the owner and the damage.
 */
using System.Collections;
using UnityEngine;

public class AreaDamage : MonoBehaviour
{
	//-------------------------------------

	private int id;
	private int damage;
	private ArrayList markHitCars = new ArrayList();

	//-------------------------------------

	public void Active(int damage, int id)
	{
		this.id = id;
		this.damage = damage;

		Invoke("DestroyObj", 0.1f);
	}

	void DestroyObj()
	{
		GamePool.explosionPool.Spawn(transform.position, new Vector3(270, 0, 0)).GetComponent<ParticleControl>().Active();
		Destroy(gameObject);
	}

	/// <summary>
	/// Returns true if this car was already hit; otherwise it records the car and returns false, so
	/// repeated trigger entries from one car deal damage only once.
	/// </summary>
	bool WasMarkCar(Car car)
	{
		if (markHitCars.Count > 0)
		{
			for (int i = 0; i < markHitCars.Count; i++)
			{
				Car markCar = markHitCars[i] as Car;

				if (markCar == car)
				{
					return true;
				}
			}
		}

		markHitCars.Add(car);

		return false;
	}

	//-------------------------------------

	void OnTriggerEnter(Collider other)
	{
		switch (other.tag)
		{
			case "CarBody":
			{
				Car otherCar = other.attachedRigidbody.GetComponent<Car>();

				if (id != otherCar.id)
				{
					if(!WasMarkCar(otherCar))
						otherCar.BeHit(damage, id);
				}
			}
			break;
		}
	}

	//-------------------------------------
}
