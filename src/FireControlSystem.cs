/*
 * Drives one car's turret weapon. Initialize or Initialize_BYOWeapon fetches a weapon from the
 * depot tagged WeaponsAndItemsDepot, mounts it under the turret, initializes it and sizes a
 * trigger sphere to its range. Both set myTransform and the weapon, so one of them must run before
 * triggers or Fire are used. Colliders entering the trigger queue once each in enemyList; GetEnemy
 * treats its first entry as the target. Separately, CheckTarget then FindNearestEnemy lock the
 * nearest other car within 230 units and 30 degrees of the car's forward, and Fire tells the
 * weapon whether such a lock exists.
 */
using System.Collections;
using UnityEngine;

public class FireControlSystem : MonoBehaviour
{
    #region property
    public bool isPros;
    public Weapon weapon;

    private float range; // 最大搜索範圍
    /// <summary>
    /// Set to range + 10 by SetFireControlSystem, so an entry is dropped only after going 10 units
    /// past the radius at which the trigger picked it up.
    /// </summary>
    private float outRange; // 實際搜索半徑
    private int maxAmmoCount;
    private float shotInterval;
    private int bulletSpeed;

    public Transform target;
    public PlaneController planeController;

    public SphereCollider sphereCollider;
    [SerializeField]
    private Transform turret;
    private Transform myTransform; // Cache
    public bool beDestroy;
    private int id;
    //=======================================
    private float lastReactionTime;
    private bool discoverEnemy;
    private bool wasReaction;
    private float reactionTime;
    private bool isAI;
    private CarAudio carAudio;
    //======================================
    private Car car;
    private int hitRate;
    //=================================
    private bool isWeaponReady;
    private bool isPreciseShot;
    //=================================
    public bool firing;
    [SerializeField]
    private WeaponType defaultWeapon;

    [SerializeField]
    private Transform aimPoint;
    private Transform targetEnemy;

    /// <summary>
    /// Transforms of colliders that entered the trigger, kept in arrival order with no duplicates.
    /// </summary>
    private ArrayList enemyList = new ArrayList();
    #endregion

    private void Start()
    {
        // Car and CarAudio are read from the parent object, so this component must sit on a child
        // of the car.
        car = transform.parent.GetComponent<Car>();
        carAudio = transform.parent.GetComponent<CarAudio>();
    }

    private void Update()
    {
        // Re-shows the aim point each frame for a living player car whenever something has
        // switched it off.
        if (!beDestroy && !isAI && !aimPoint.gameObject.activeSelf)
        {
            aimPoint.gameObject.SetActive(true);
        }
    }

    // BYO
    public void Initialize_BYOWeapon(int id, bool isAI, int hitRate)
    {
        this.isAI = isAI;
        this.id = id;
        this.hitRate = hitRate;

        beDestroy = false;
        myTransform = transform;

        // An assigned weapon is kept, and the default is fetched only when none is set.
        // SetFireControlSystem then passes on the ammo count, shot interval and bullet speed
        // fields as they already stand, since this path does not set them.
        if (weapon == null)
        {
            InstantiateWeapon(id, defaultWeapon);
        }

        SetFireControlSystem();
    }

    /// <summary>
    /// Unlike the BYO path, this always replaces the weapon with one of the given type. It also
    /// stores the values that SetFireControlSystem hands to the weapon.
    /// </summary>
    public void Initialize(int id, WeaponType _defaultWeapon, bool isAI, int hitRate, int maxAmmoCount, float shotInterval, int bulletSpeed)
    {
        this.isAI = isAI;
        this.id = id;
        this.hitRate = hitRate;
        this.maxAmmoCount = maxAmmoCount;
        this.shotInterval = shotInterval;
        this.bulletSpeed = bulletSpeed;

        beDestroy = false;
        myTransform = transform;

        defaultWeapon = _defaultWeapon;
        InstantiateWeapon(id, defaultWeapon);
        SetFireControlSystem();
    }

    public void GetWeapon(int id)
    {
        // Clearing the reaction state makes the next sighting roll a fresh delay.
        lastReactionTime = Time.time;
        discoverEnemy = false;
        wasReaction = false;

        // Only non-pros cars swap in the default weapon here.
        if (!isPros) // has two weapons
        {
            InstantiateWeapon(id, defaultWeapon); // only spare weapon
            SetFireControlSystem();
        }
    }

    public void GetWeapon(int id, WeaponType weaponType)
    {
        lastReactionTime = Time.time;
        discoverEnemy = false;
        wasReaction = false;

        InstantiateWeapon(id, weaponType);
        SetFireControlSystem();
        carAudio.PlayGetWeapon();
    }

    /// <summary>
    /// While target is null, each call resets the start time and flags, so the delay counts from
    /// the last call without a target. The first call that sees a target rolls reactionTime once,
    /// longer for AI cars. wasReaction turns true on the first call after that delay, e.g. a 0.8 s
    /// roll with the target found at 10.0 s flips it after 10.8 s.
    /// </summary>
    private void ReactionTime()
    {
        if (target == null)
        {
            lastReactionTime = Time.time;
            discoverEnemy = false;
            wasReaction = false;
        }
        else
        {
            if (discoverEnemy == false)
            {
                discoverEnemy = true;

                if (isAI == false)
                {
                    reactionTime = Random.Range(0.25f, 1.1f);
                }
                else
                {
                    reactionTime = Random.Range(0.25f, 2.1f);
                }
            }

            if (wasReaction == false && Time.time - lastReactionTime > reactionTime)
            {
                wasReaction = true;
            }

        }
    }

    private void InstantiateWeapon(int id, WeaponType weaponType)
    {
        // The new weapon is mounted under the turret with zeroed local position and rotation
        // before the old one is destroyed. Only then is weapon pointed at it, so Destroy never
        // reaches the new object.
        GameObject weaponGameObj = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetWeapon(weaponType);
        weaponGameObj.transform.parent = turret;
        weaponGameObj.transform.localPosition = Vector3.zero;
        weaponGameObj.transform.localEulerAngles = Vector3.zero;

        if (weapon)
        {
            Destroy(weapon.gameObject);
        }

        weapon = weaponGameObj.GetComponent<Weapon>();
    }

    private void SetFireControlSystem()
    {
        // The trigger radius comes from the new weapon's range, read after it is initialized.
        weapon.Initialize(id, isAI, maxAmmoCount, shotInterval, bulletSpeed);

        range = weapon.range;
        outRange = range + 10f;
        sphereCollider.radius = range;

        sphereCollider.enabled = true;
        isWeaponReady = true;
        isPreciseShot = false;
    }

    /// <summary>
    /// Drops a stale lock first, so FindNearestEnemy, which searches only when nothing is locked,
    /// can pick a new car in the same call.
    /// </summary>
    private void AimAssist()
    {
        CheckTarget();
        FindNearestEnemy();
    }

    private void FindNearestEnemy()
    {
        if (targetEnemy == null)
        {
            // Starts above any accepted squared distance; carIndex -1 marks that no candidate has
            // been seen yet.
            float sqrMinDis = 9999999f;
            int carIndex = -1;

            bool isTargetActive = false;

            float sqrDis = 0f;
            float angle = 0f;

            for (int i = 0; i < GameResetSystem.cars.Count; i++)
            {
                if (GameResetSystem.cars[i] != car)
                {
                    sqrDis = (GameResetSystem.cars[i].transform.position - car.transform.position).sqrMagnitude;
                    // 52900 is 230 squared, which skips far cars without a square root. The 30
                    // degree test against forward gives a 60 degree cone. E.g. with cars at 100
                    // and 200 units in the cone, the nearer wins with squared distance 10000.
                    if (sqrDis <= 52900f)
                    {
                        angle = Vector3.Angle(GameResetSystem.cars[i].transform.position - car.transform.position, car.transform.forward);
                        if (angle <= 30f)
                        {
                            isTargetActive = true;
                            // With equal distances the earlier car in the list stays, since only a
                            // strictly smaller value replaces it.
                            if (carIndex == -1)
                            {
                                carIndex = i;
                                sqrMinDis = sqrDis;
                            }
                            else if (sqrDis < sqrMinDis)
                            {
                                carIndex = i;
                                sqrMinDis = sqrDis;
                            }
                        }
                    }
                }
            }

            if (isTargetActive)
            {
                targetEnemy = GameResetSystem.cars[carIndex].transform;
            }
        }
    }

    private void CheckTarget()
    {
        if (targetEnemy != null)
        {
            // Uses the same cone and 230-unit limits as FindNearestEnemy, so a lock is released as
            // soon as that car would no longer be chosen.
            if (Vector3.Angle(targetEnemy.position - car.transform.position, car.transform.forward) > 30f)
            {
                targetEnemy = null;
                return;
            }
            else
            {
                if ((targetEnemy.position - car.transform.position).sqrMagnitude > 52900f)
                {
                    targetEnemy = null;
                    return;
                }
            }
        }
    }

    #region 攻击系统
    public void Fire()
    {
        if (!beDestroy)
        {
            if (weapon)
            {
                // The second argument is true only while aim-assist holds a locked car.
                weapon.Fire(aimPoint, targetEnemy != null);
            }
        }
    }
    #endregion

    private void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            // Each transform enters once and the list keeps entry order, so the earliest arrival
            // stays first.
            if (!IsSameEnemy(other.transform))
            {
                enemyList.Add(other.transform);
            }
        }
    }

    /// <summary>
    /// 判断是否是重复的敌人
    /// </summary>
    /// <param name="newEnemy"></param>
    /// <returns></returns>
    private bool IsSameEnemy(Transform newEnemy)
    {
        if (enemyList.Count > 0)
        {
            foreach (Transform enemy in enemyList)
            {
                if (newEnemy == enemy)
                    return true;
            }
        }

        return false;
    }

    private void GetEnemy()
    {
        if (enemyList.Count > 0)
        {
            // PlaneController is looked up only when the head of the list changes, and the entered
            // transform must have a parent.
            if (target != (Transform)enemyList[0])
            {
                target = (Transform)enemyList[0];
                planeController = target.parent.GetComponent<PlaneController>();
            }
        }
        else
        {
            target = null;
        }
    }

    private void CheckOutRangeEnemy()
    {
        // Trims only from the head: the loop stops at the first entry that still exists and is
        // within outRange. Stepping i back after RemoveAt keeps the index at 0 for the new head.
        // E.g. with outRange 60, an entry 61 units away (3721 > 3600) is removed.
        for (int i = 0; i < enemyList.Count; i++)
        {
            Transform enemy = enemyList[i] as Transform;
            if (enemy == null || (myTransform.position - enemy.position).sqrMagnitude > outRange * outRange)
            {
                enemyList.RemoveAt(i);
                i--;
            }
            else
                break;
        }
    }

    /// <summary>
    /// 死亡时关闭
    /// </summary>
    public void BeDestroy()
    {
        beDestroy = true;
        // Disabling the trigger stops new entries, and beDestroy makes Fire and OnTriggerEnter do
        // nothing.
        sphereCollider.enabled = false;

        weapon.BeDestroy();
    }

    /// <summary>
    /// 弹道计算
    /// </summary>
    /// <param name="target"></param>
    /// <param name="firePoint"></param>
    /// <param name="targetVelocity"></param>
    /// <param name="bulletVelocity"></param>
    /// <returns></returns>
    private Vector3 TrajectoryComputation(Transform target, Transform firePoint, float targetVelocity, float bulletVelocity)
    {
        //计算子弹与目标的相遇点

        Vector3 hitPos = Vector3.zero;
        // Treats the target as moving along its forward at targetVelocity and the bullet as flying
        // straight at bulletVelocity. With d the distance and theta the angle at the target, the
        // target's travel x satisfies (x*bv/tv)^2 = d^2 + x^2 - 2*d*x*cos(theta). This is the
        // quadratic whose coefficients follow.
        Vector3 relativePos = firePoint.position - target.position;
        Vector3 targetDir = target.TransformDirection(Vector3.forward);
        float targetAngle = Vector3.Angle(relativePos, targetDir);

        float searchDist = relativePos.magnitude;

        float bALen = 1 - Mathf.Pow((bulletVelocity / targetVelocity), 2);
        float bBLen = -(2 * searchDist * Mathf.Cos(targetAngle * Mathf.Deg2Rad));
        float bCLen = searchDist * searchDist;

        // With no real root the zero vector is returned; otherwise the larger root is used. E.g. d
        // 100, theta 90 and a bullet twice as fast give a = -3, b = 0, c = 10000 and roots of
        // about -57.7 and 57.7. The hit point is then 57.7 units ahead of the target, about 115.5
        // from the fire point.
        if (bBLen * bBLen - 4 * bALen * bCLen >= 0)
        {
            float dist1 = (-bBLen + Mathf.Sqrt(bBLen * bBLen - 4 * bALen * bCLen)) / (2 * bALen);
            float dist2 = (-bBLen - Mathf.Sqrt(bBLen * bBLen - 4 * bALen * bCLen)) / (2 * bALen);
            float dist = dist1;
            if (dist1 < dist2) dist = dist2;

            hitPos = target.position + targetDir * dist;
        }

        return hitPos;
    }
}
