/*
 * Makes a piece of scenery breakable. A collider tagged CarBody entering its trigger hides the
 * model, disables its colliders, spawns particles and a crash sound, and brings it back 30 s
 * later. beDestroy blocks repeat triggers while it is broken.
 */
using UnityEngine;

public class Plant : MonoBehaviour {

	[SerializeField]
	private GameObject model;
	[SerializeField]
	private BoxCollider boxCollider;
	[SerializeField]
	private BoxCollider boxCollider2;
	private bool beDestroy;
	[SerializeField]
	private AudioClip crashSound;
	[SerializeField]
	private GameObject particle;
	[SerializeField]
	private bool isPlant = true;

	private void Start(){
		beDestroy = false;
	}

	private void OnTriggerEnter (Collider collider){
		if(!beDestroy && collider.CompareTag("CarBody")){
			DestroyTree();
		}
	}

	private void DestroyTree(){
		beDestroy = true;
		model.SetActive(false);
		boxCollider.enabled = false;
		// boxCollider2 is optional. It is only toggled when assigned.
		if(boxCollider2){
			boxCollider2.enabled = false;
		}
		// When isPlant is set, a pooled tree particle rotated -90 on X is used. Otherwise the
		// particle prefab is instantiated with its own rotation and destroyed after 2 s.
		if(isPlant){
			GamePool.treeParticlePool.Spawn(transform.position, new Vector3(-90,0,0)).GetComponent<ParticleControl>().Active();
		}else{
			GameObject newParticle = (GameObject)Instantiate(particle, transform.position, Quaternion.Euler(particle.transform.eulerAngles));
			Destroy(newParticle, 2);
		}
		AudioManager.PlayAudioClip_OneShotAsChild(crashSound, transform, 20, 0.75f, 1);
		Invoke("ReviveTree", 30);
	}

	private void ReviveTree(){
		beDestroy = false;
		model.SetActive(true);
		boxCollider.enabled = true;
		if(boxCollider2){
			boxCollider2.enabled = true;
		}
	}
}
