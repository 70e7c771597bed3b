/*
 * A weapon component that fires while its public `on` flag is set, limiting the rate with
 * `shotInterval` against `Time.time`. `Initialize` supplies the owner id, an AI flag and the
 * ammunition count before use. Each shot dispatches on `weaponType` to a level method. Each level
 * method takes pooled bullets from `GamePool`, places them at the fire points and activates them
 * with the owner id and damage. It then plays the fire sound through `WeaponAudio` and every
 * particle system in `fireEffects2`.
 */
using UnityEngine;

public class Weapon_Menu : MonoBehaviour {

	[SerializeField]
	private WeaponType weaponType;

	/// <summary>
	/// While true, Update calls Fire every frame; the interval check in Shot throttles the actual
	/// rate.
	/// </summary>
	public bool on;

	[SerializeField]
	private float accuracy;
	[SerializeField]
	private int ammunitionQuantityPerBandolier;

	/// <summary>
	/// Minimum seconds between volleys; 0.25 allows at most four per second.
	/// </summary>
	[SerializeField]
	private float shotInterval;

	public int range;
	[SerializeField]
	private int damage;

	public int bulletSpeed=150;

	public Transform[] firePoints;


	private int ammunitionQuantity;
	/// <summary>
	/// Handed to every spawned bullet or rocket as the first Active argument.
	/// </summary>
	private int id;

	/// <summary>
	/// Starts at 0, so the first volley waits until `Time.time` exceeds `shotInterval`.
	/// </summary>
	private float lastShotTime;

	private WeaponAudio weaponAudio;
	private bool isAI;
	private FireEffect[] fireEffects;

	[SerializeField]
	private ParticleSystem[] fireEffects2;
	/// <summary>
	/// Caches WeaponAudio from the same object; PlayFireSound dereferences it, so that component
	/// must exist.
	/// </summary>
	private void Awake()
	{
		weaponAudio=GetComponent<WeaponAudio>();
		fireEffects=GetComponentsInChildren<FireEffect>();
	}

	private void Update()
	{
		if(on){
			Fire();	
		}
	}

	/// <summary>
	/// Replaces the serialized per-bandolier count with maxAmmoCount and fills the current
	/// ammunition to it.
	/// </summary>
	public void Initialize(int id,bool isAI,int maxAmmoCount){
		this.isAI=isAI;
		this.id=id;
		ammunitionQuantityPerBandolier=maxAmmoCount;
		this.ammunitionQuantity=ammunitionQuantityPerBandolier;
	
	}
	public void Fire(){
			Shot();
		
	}
	private void Shot(){
		// Strict comparison: with interval 0.5 and the last shot at 10.0, a call at 10.5 does
		// nothing and one at 10.6 fires.
		if(Time.time-lastShotTime>shotInterval){
				// Stamped before dispatch, so a weaponType matching no case still uses up the
				// interval without firing.
				lastShotTime=Time.time;
			switch(weaponType){
				case WeaponType.Lv1:Lv1();break;
				case WeaponType.Lv2:Lv2();break;
				case WeaponType.Lv3:Lv3();break;
				case WeaponType.Lv4:Lv4();break;
				case WeaponType.Lv5:Lv5();break;
				case WeaponType.Lv6:Lv6();break;
				case WeaponType.Lv7:Lv7();break;
				case WeaponType.Lv8:Lv8();break;
				case WeaponType.Lv9:Lv9();break;
				case WeaponType.Lv10:Lv10();break;
				case WeaponType.Lv11:Lv11();break;
				case WeaponType.Lv12:Lv12();break;
				case WeaponType.Lv13:Lv13();break;
				case WeaponType.Lv14:Lv14();break;
				case WeaponType.Lv15:Lv15();break;
			}
		}
	}
	/// <summary>
	/// Fires only from `firePoints[0]`, so at least one fire point must be assigned.
	/// </summary>
	private void Lv1(){
		SpawnBullet_S(0,3);
		PlayFireSound();
		PlayFireEffect();
	}
	/// <summary>
	/// One bullet per fire point, all passed lv 3; Lv3 to Lv15 repeat this. With no fire points,
	/// sound and effects still play.
	/// </summary>
	private void Lv2(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv3(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv4(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv5(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv6(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv7(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv8(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv9(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv10(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv11(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv12(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv13(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv14(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}
	private void Lv15(){
		
		for(int i=0;i<firePoints.Length;i++){
			SpawnBullet_S(i,3);
		}
		PlayFireSound();
		PlayFireEffect();
	}

	/// <summary>
	/// Refills current ammunition to the per-bandolier count set by Initialize or the Inspector.
	/// </summary>
	public void Reloaded(){
		ammunitionQuantity=ammunitionQuantityPerBandolier;
	}

	/// <summary>
	/// Adds a new BoxCollider on each call, so repeated calls stack colliders.
	/// </summary>
	private void DelayAddCollider(){
		gameObject.AddComponent<BoxCollider>();
	}

	/// <summary>
	/// Schedules this object's destruction two seconds later rather than immediately.
	/// </summary>
	private void DestroyObj(){
		Destroy(gameObject,2f);
	}

	private void PlayFireSound(){
		weaponAudio.PlayFire(0.1f);
	}
	private void AutoReload(){
		Reloaded();
	}

	private void SpawnBullet_S(int index,int lv){
		// Placed at the fire point with its Euler rotation, so bullets travel the way that point
		// faces.
		Bullet bullet=GamePool.bullet_S_Pool.Spawn(firePoints[index].position,firePoints[index].eulerAngles).GetComponent<Bullet>();
		bullet.Active(id,damage,110,lv,8,0.65f);
	}
	/// <summary>
	/// Same as the S variant but from the J pool with a different last argument.
	/// </summary>
	private void SpawnBullet_J(int index,int lv){
		Bullet bullet=GamePool.bullet_J_Pool.Spawn(firePoints[index].position,firePoints[index].eulerAngles).GetComponent<Bullet>();
		bullet.Active(id,damage,110,lv,8,0.75f);
	}
	/// <summary>
	/// Uses the D pool, whose objects carry a Rocket, activated with five arguments instead of six.
	/// </summary>
	private void SpawnBullet_D(int index,int lv){
		Rocket rocket=GamePool.bullet_D_Pool.Spawn(firePoints[index].position,firePoints[index].eulerAngles).GetComponent<Rocket>();
	rocket.Active(id,damage,80,lv,8);
}


	/// <summary>
	/// Plays each particle system assigned in the Inspector once per volley.
	/// </summary>
	private void PlayFireEffect(){
		for(int i=0;i<fireEffects2.Length;i++){
		fireEffects2[i].Play();
		}
	}
}
