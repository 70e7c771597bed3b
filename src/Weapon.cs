/*
 * Fires pooled bullets from a set of fire points, limited by a minimum time between shots and by a
 * magazine that reloads after a delay. Initialize must run before Fire, because it finds the
 * CarUIs and sets the ammo, interval and bullet speed. Fire hands off to Shot, which checks the
 * reload and interval gates and then aims and spawns through the method chosen by weaponType. Shot
 * then spends one round and starts the reload timer when the count reaches zero. Every Fire call
 * also pushes back a five-second AutoReload, so the magazine refills after five seconds without
 * firing. The ammo display and the reload sounds are for the player only, but the CarUIs reload
 * calls also run for AI weapons.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    [SerializeField]
    WeaponType weaponType;

	[SerializeField]
	FireEffect fireEffects;

    public int range;

    /// <summary>
    /// Initialize doubles this inspector value for AI weapons and sets it to 0 for the player's
    /// weapon.
    /// </summary>
    [SerializeField]
    float accuracy;
    
    /// <summary>
    /// Initialize copies this into nowBandolier, and it overwrites ammunitionQuantityPerBandolier
    /// with its maxAmmoCount argument.
    /// </summary>
    [SerializeField]
    int maxBandolier;
    [SerializeField]
    int ammunitionQuantityPerBandolier;
    int nowBandolier;
    /// <summary>
    /// Rounds left in the current magazine; when Shot brings it to 0 the reload starts.
    /// </summary>
    public int ammunitionQuantity;

    //射擊時間間隔, 也許要拿去給 Panel 提示用.
    [SerializeField]
    float shotInterval;
    /// <summary>
    /// Starts at 0, so the first shot can go out once Time.time passes shotInterval.
    /// </summary>
    float lastShotTime;

    //換彈需要等幾秒
    [SerializeField]
    float reloadingTime;

    [SerializeField]
    int damage;
    public int bulletSpeed = 150;
    
    //和飛彈武器存在車身的位置.
    public Transform[] firePoints;
    
    /// <summary>
    /// True from the shot that empties the magazine until Reloaded runs. While it is set, Fire only
    /// plays a dry-fire sound for the player.
    /// </summary>
    public bool reloading;
    bool beDestroy;
    bool beLock;

    Car targetCar;

    /// <summary>
    /// Owner id handed to every spawned bullet.
    /// </summary>
    int id;
    WeaponAudio weaponAudio;

    bool isAI;

    GameManager gameManager;

    /// <summary>
    /// Set to true when a Shot call actually fires and to false when the interval blocks it. It is
    /// left unchanged while reloading.
    /// </summary>
    public bool isReady = false;

    void Awake() {
        weaponAudio = GetComponent<WeaponAudio>();
    }

    /// <summary>
    /// shotInterval and bulletSpeed replace the inspector values. The scene needs an object tagged
    /// GameManager, and this object's root needs a CarUIs. Shot and Reloaded use carUIs for AI
    /// weapons as well.
    /// </summary>
    public void Initialize(int id, bool isAI, int maxAmmoCount, float shotInterval, int bulletSpeed) {
        this.isAI = isAI;
        this.id = id;
        this.shotInterval = shotInterval;
        this.bulletSpeed = bulletSpeed;

        beDestroy = false;

        ammunitionQuantityPerBandolier = maxAmmoCount;
        ammunitionQuantity = ammunitionQuantityPerBandolier;
        nowBandolier = maxBandolier;

        gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();

        carUIs = transform.root.GetComponent<CarUIs>();

        if (!isAI) carUIs.SetAmmoCount(ammunitionQuantity);
        if (isAI) accuracy = accuracy * 2;
        else accuracy = 0;

    }

    public void Fire (Transform aimPoint, bool isAimTarget) {
        Shot(aimPoint, isAimTarget);

        // Cancelling before scheduling keeps only one pending AutoReload, timed five seconds from
        // the latest Fire. This happens even when the shot itself was blocked.
        CancelInvoke("AutoReload");
        Invoke("AutoReload", 5f);
    }

    void Shot(Transform aimPoint, bool isAimTarget) {
        
        if (!reloading) {
            // A strict check against the last shot. With shotInterval 0.2 and the last shot at
            // 10.0, a call at 10.15 is dropped and a call at 10.25 fires.
            if (Time.time - lastShotTime > shotInterval) {
                lastShotTime = Time.time;
                isReady = true;

                // A weaponType with no case here spawns nothing but still spends a round and
                // restarts the interval.
                switch (weaponType) {
                case WeaponType.Lv1:  Lv1(aimPoint, isAimTarget); break;
                case WeaponType.Lv2:  Lv2(aimPoint, isAimTarget); break;
                case WeaponType.Lv3:  Lv3(aimPoint, isAimTarget); break;
                case WeaponType.Lv4:  Lv4(aimPoint, isAimTarget); break;
                case WeaponType.Lv5:  Lv5(aimPoint, isAimTarget); break;
                case WeaponType.Lv6:  Lv6(aimPoint, isAimTarget); break;
                case WeaponType.Lv7:  Lv7(aimPoint, isAimTarget); break;
                case WeaponType.Lv8:  Lv8(aimPoint, isAimTarget); break;
                case WeaponType.Lv9:  Lv9(aimPoint, isAimTarget); break;
                case WeaponType.Lv10:  Lv10(aimPoint, isAimTarget); break;
                case WeaponType.Lv11:  Lv11(aimPoint, isAimTarget); break;
                case WeaponType.Lv12:  Lv12(aimPoint, isAimTarget); break;
                case WeaponType.Lv13:  Lv13(aimPoint, isAimTarget); break;
                case WeaponType.Lv14:  Lv14(aimPoint, isAimTarget); break;
                case WeaponType.Lv15:  Lv15(aimPoint, isAimTarget); break;
                }
                    
                // One round is spent per trigger, however many fire points the chosen method used.
                ammunitionQuantity--;
                if (!isAI) {
                    carUIs.SetAmmoCount(ammunitionQuantity);
                }

                // The refill is timed by reloadingTime. If reloadingTime is longer than five
                // seconds, the AutoReload scheduled in Fire can refill sooner.
                if (ammunitionQuantity == 0) {
                    reloading = true;
                    carUIs.Reloading();

                    Invoke("Reloaded", reloadingTime);
                }
            } else {
                isReady = false;
            }
        } else {
            // WeaponAudio throttles the dry-fire sound, so holding fire does not play it every
            // frame.
            if (!isAI) weaponAudio.PlayDryFire(30f, 0.8f);
        }
    }

    /// <summary>
    /// Uses only the first fire point. With isAimTarget the point turns to face aimPoint; otherwise
    /// its local rotation is zeroed, so it takes its parent's orientation.
    /// </summary>
    void Lv1(Transform aimPoint, bool isAimTarget) {

        if (isAimTarget) firePoints[0].LookAt(aimPoint);
        else firePoints[0].localEulerAngles = Vector3.zero;

        SpawnBullet_S(0, 4);

        PlayFireSound();
        PlayFireEffect();
    }

    /// <summary>
    /// Lv2 and each later level repeat these steps on every fire point, so one trigger spawns
    /// firePoints.Length bullets, all at level 4.
    /// </summary>
    void Lv2(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {

            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv3(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv4(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv5(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv6(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv7(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv8(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv9(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv10(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv11(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv12(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv13(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv14(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    void Lv15(Transform aimPoint, bool isAimTarget) {

        for (int i = 0; i < firePoints.Length; i++) {
            if (isAimTarget) firePoints[i].LookAt(aimPoint);
            else firePoints[i].localEulerAngles = Vector3.zero;

            SpawnBullet_S(i, 4);
        }

        PlayFireSound();
        PlayFireEffect();
    }

    /// <summary>
    /// Sets the magazine to full instead of adding to it, so being reached from both the reload
    /// timer and AutoReload still leaves exactly one full magazine.
    /// </summary>
    public void Reloaded() {
        ammunitionQuantity = ammunitionQuantityPerBandolier;
        reloading = false;

        if (!isAI) {
            carUIs.SetAmmoCount(ammunitionQuantity);

            weaponAudio.PlaySlideRelease(30f, 0.8f);
        }

		carUIs.Reloaded();
    }

    private void DelayAddCollider() {
        gameObject.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Marks the weapon destroyed at once and removes the object two seconds later.
    /// </summary>
    void DestroyObj() {
        BeDestroy();
        Destroy(gameObject, 2f);
    }

    public void BeDestroy() {
        beDestroy = true;
    }

    public void Lock() {
        beLock = true;
    }

    public void Unlock() {
        beLock = false;
    }

    void PlayFireSound() {
        weaponAudio.PlayFire(30f);
    }

    /// <summary>
    /// Set in Initialize from the root object's CarUIs.
    /// </summary>
    CarUIs carUIs;
    void AutoReload() {
        Reloaded();
    }

    /// <summary>
    /// Reads the world Euler angles after the level method has aimed the point, so the bullet
    /// leaves in the aimed direction.
    /// </summary>
    void SpawnBullet_S(int index, int lv) {

        Vector3 firePoint_EulerAngles = firePoints[index].eulerAngles;

        GamePool.bullet_S_Pool.Spawn(
                firePoints [index].position,
                firePoint_EulerAngles
            ).GetComponent<Bullet> ()
            .Active (id, damage, bulletSpeed, lv, 0, 0.9f);
    }


    /// <summary>
    /// Works like SpawnBullet_S but draws from the J pool and passes a last argument of 1.
    /// SpawnBullet_D draws from the D pool and activates a Rocket instead of a Bullet.
    /// </summary>
    void SpawnBullet_J(int index, int lv) {
        GamePool.bullet_J_Pool.Spawn(firePoints[index].position, firePoints[index].eulerAngles)
        .GetComponent<Bullet>().Active(id, damage, bulletSpeed, lv, 0, 1);
    }

    void SpawnBullet_D(int index, int lv) {
        GamePool.bullet_D_Pool.Spawn(firePoints[index].position, firePoints[index].eulerAngles)
            .GetComponent<Rocket>()
            .Active(id, damage, bulletSpeed, lv, 0); 
    }

    void PlayFireEffect() {
		fireEffects.Play();
    }
}
