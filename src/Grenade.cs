/*
 * Flies a thrown grenade that flashes and trails particles colored by owner, and explodes by
 * spawning an AreaDamage object when it hits the body of a car with a different id or when its
 * lifetime runs out. Active must be called first: it sets owner id and damage, builds the flash
 * material and starts the timers. GrenadeDestroy is the one exit, and the beDestroy flag keeps it
 * from running twice.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {
	public int id;
	[SerializeField]
	int moveSpeed = 30;
	[SerializeField]
	int duration = 10;

	[SerializeField]
	GameObject areaDamage;
	[SerializeField]
	GameObject crashAudioTrigger;
	[SerializeField]
	ParticleSystem particleSystem;


	int damage;
	bool beDestroy = false;

	ParticleControl particleControl;

	[SerializeField]
	AudioClip crashSound;

	[SerializeField]
	MeshRenderer myMeshRenderer;
	Material originMaterial;
	Material self_Illumin_Diffus_Material;

	[SerializeField]
	Texture2D whiteTexture1;

	int textureNum = 0;

	public void Active (int id, int damage) {
		this.id = id;
		this.damage = damage;
		this.beDestroy = false;

		originMaterial = myMeshRenderer.material;
		// A new self-lit material with a white texture; Flicker swaps it with the renderer's own
		// material to make the grenade flash.
		self_Illumin_Diffus_Material = new Material (Shader.Find ("Self-Illumin/Diffuse"));
		self_Illumin_Diffus_Material.mainTexture = whiteTexture1;

		rigidbody.velocity = transform.forward * moveSpeed;
		rigidbody.angularVelocity = transform.right * 360;

		Flicker ();

		if (id == 0) {
			// Id 0 gets a blue trail, any other id red.
			particleSystem.startColor = new Color (0, 0, 1);
		} else {
			particleSystem.startColor = new Color (1, 0, 0);
		}

		particleSystem.Play ();
		Invoke ("ActiveCrashAudioTrigger", 0.1f);

		// Clearing first means a second Active call restarts the lifetime from that call instead
		// of leaving the earlier timer running.
		CancelInvoke ("GrenadeDestroy");
		Invoke ("GrenadeDestroy", duration);
	}

	void GrenadeDestroy () {
		if (!beDestroy) {
			CancelInvoke ("GrenadeDestroy");
			beDestroy = true;
			GameObject newAreaDamage = Instantiate (areaDamage, transform.position, areaDamage.transform.rotation) as GameObject;
			newAreaDamage.GetComponent<AreaDamage> ().Active (damage, id);
			// Both materials were made for this grenade and go with it.
			Destroy (self_Illumin_Diffus_Material);
			Destroy (originMaterial);
			Destroy (gameObject);
		}
	}

	void ActiveCrashAudioTrigger () {
		crashAudioTrigger.SetActive (true);
	}

	/// <summary>
	/// Shows the white material for 0.1 s and the original for 0.2 s, rescheduling itself each time
	/// until the object is destroyed.
	/// </summary>
	void Flicker () {
		if (textureNum == 0) {
			textureNum = 1;
			myMeshRenderer.material = self_Illumin_Diffus_Material;
			Invoke ("Flicker", 0.1f);
		} else {
			textureNum = 0;
			myMeshRenderer.material = originMaterial;
			Invoke ("Flicker", 0.2f);
		}
	}

	void OnTriggerEnter (Collider other) {
		if (!beDestroy) {
			switch (other.tag) {
			case "CarBody":
				Car targetCar = other.attachedRigidbody.GetComponent<Car> ();
				// Hits on a car with the grenade's own id are ignored; other tags fall through the
				// switch with no effect.
				if (id != targetCar.id) {
					AudioManager.PlayAudioClip_OneShot (crashSound, transform.position, 150, 1, 1);

					GrenadeDestroy ();
				}
				break;
			}
		}
	}
}
