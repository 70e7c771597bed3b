/*
 * Runs one combat vehicle from setup to removal. Initialize finds the scene systems by tag, sets
 * the level from the starting experience, scales HP and sets up AI or player control;
 * ActivePlayerControl later enables control for the player car. Hits, poison ticks and falling
 * below the height limit lower HP or end the car, and each path ends in BeDestroy. BeDestroy,
 * Recycle and Win share the beDestroy flag, so whichever runs first is the only one that acts.
 * Experience pickups raise the level one step at a time, which swaps the weapon and adds funnels
 * from level 3 on.
 */
using UnityEngine;
using System;

public class Car : MonoBehaviour
{
    [SerializeField] FlagType flagType;

	public int id;
	string playerName;
	CarUIs carUIs;
	
	public bool isAI;
	[SerializeField] Transform carCore;
	[SerializeField] GameObject ignitionPoint_Prefab;	
	[SerializeField] Transform ignitionPoint;
	
	[SerializeField] public int maxHp;			//最大HP
	[SerializeField] public int nowHp;			//現在HP	
	[SerializeField] int hitRate;		//命中率 100
	[SerializeField] float shotInterval;	//射撃間隔 0.2~5.0
	public PlaneController planeController;

	[SerializeField] Turbo turbo;
	[SerializeField] PlaneModelEffect planeModelEffect;
	public FireControlSystem fireControlSystem;
	public FireControlSystem fireControlSystem_Props;
	public Transform checkFrontPoint;
	/// <summary>
	/// Set by whichever of BeDestroy, Recycle or Win runs first; hits, poison ticks, drowning and
	/// those teardown methods check it and then do nothing.
	/// </summary>
	public bool beDestroy = false;

	CarAudio carAudio;
	GameManager gameManager;
	GameCamera gameCamera;

	public WeaponType defaultWeapon;
	[SerializeField] int nowExp;   //遊戲等級分數
	[SerializeField] public int nowLv;	//現在等級 由1開始
	[SerializeField] int maxAmmoCount; //最大子彈數
	[SerializeField] int maxLv;    //最大等級15

	[SerializeField] int bulletSpeed;

	/// <summary>
	/// Copy of the serialized maxHp, taken in Awake before Initialize can change anything.
	/// </summary>
	int originHp;
	StarsSystem starsSystem;
	KillSystem killSystem;
	FunnelSystem funnelSystem;
	HitsComboSystem hitsComboSystem;
	AIBrain aiBrain;
	/// <summary>
	/// While true, BeHit ignores the hit entirely; Initialize clears it.
	/// </summary>
	bool isInvincible = false;

	private void Awake()
	{
		originHp = maxHp;
		nowExp = 0;
		carAudio = GetComponent<CarAudio>();
		planeController = GetComponent<PlaneController>();
        carAudio.PlayerEngineStart();
		// Height polling starts one second after creation and then repeats every second.
		InvokeRepeating("CheckHeight", 1f, 1f);
	}
	
	/// <summary>
	/// Must run before hits or pickups reach the car, because it finds the manager, kill, combo and
	/// funnel systems that the other methods call.
	/// </summary>
	public void Initialize(bool isAI,int id,string name, int exp,float hpPercent,AIFeature aiFeature)
	{
		gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
		gameCamera = gameManager.gameCamera;
		killSystem = GameObject.FindWithTag("KillSystem").GetComponent<KillSystem>();
		hitsComboSystem = GameObject.FindWithTag("HitsComboSystem").GetComponent<HitsComboSystem>();
		funnelSystem = GetComponent<FunnelSystem>();
		
		funnelSystem.Initialized(fireControlSystem);
		this.id = id;
		this.isAI = isAI;
		nowExp = exp;
		isInvincible = false;

		// Funnels are first built for the serialized starting level. InitializeLv then adds more
		// for each level gained from the starting experience, but only once the level is 3 or
		// higher.
		InitializeFunnel(nowLv);
		InitializeLv();
		// HP is a percentage of maxHp, rounded up: maxHp 50 with hpPercent 75 gives ceil(37.5) =
		// 38.
		nowHp = Mathf.CeilToInt(maxHp * (hpPercent * 0.01f));
        carUIs = GetComponent<CarUIs>();	
        carUIs.Instantiate(name, maxHp, nowHp, maxAmmoCount, nowLv, nowExp, isAI);
		
		if(isAI==true)
		{
			gameObject.tag = "Untagged";
            gameObject.AddComponent<AIPlaneControl>();
			aiBrain = gameObject.AddComponent<AIBrain>();
			aiBrain.Initialized(aiFeature);

			Flag flag = gameObject.AddComponent<Flag>();
			flag.Initialize(flagType,true,true);
			
			// The crown is shown only on an AI car whose id is in the first ranking entry.
			if(ScoresRankingSystem.rankingInfos[0].id == id)
			{
				flag.flagUI.ShowCrownFlag();
			}
			
			turbo.Initialized(isAI);
			PlayerManageSystem.BeInstantiate(id);
		}
		else
		{
			gameObject.tag = "Player";
			// Player movement stays off until ActivePlayerControl enables it and adds the player
			// control component.
			planeController.enabled=false;
			starsSystem = GameObject.FindWithTag("StarsSystem").GetComponent<StarsSystem>();
		}
		// Runs after InitializeLv so that GetWeaponByLv sees the final starting level.
		fireControlSystem.Initialize(id,GetWeaponByLv(),isAI,hitRate,maxAmmoCount,shotInterval,bulletSpeed);
		// BeDestroy and Recycle remove the car from the reset system again; Win and
		// ForceDestroyObj do not.
		GameResetSystem.AddNewCar(this);
	}
	
	/// <summary>
	/// Relies on Initialize having run, since turbo.Initialized reads the isAI value set there. It
	/// also starts the Soliloquize timer, which BeDestroy and Win cancel.
	/// </summary>
	public void ActivePlayerControl()
	{
		planeController.enabled=true;
		gameObject.AddComponent<PlayerPlaneControl>();
		gameObject.tag = "Player";
        Invoke("Soliloquize", UnityEngine.Random.Range(30, 60));
		turbo.Initialized(isAI);
	}
	
	public void BeHit(int damage,int attackerID)
	{
		if (!beDestroy && !isInvincible)
		{
            Invincible();
			planeModelEffect.BeHitEffect();
            nowHp -= damage;
            // The clamp lets the nowHp == 0 test below catch overkill: a car with 3 HP hit for 10
            // ends at 0 and is destroyed.
            nowHp = nowHp < 0 ? 0 : nowHp;
            carUIs.SetHp(maxHp, nowHp);
			
			// Combo and damage credit go only to attackers that PlayerManageSystem.IsMyID accepts;
			// the damage lands either way.
			if(PlayerManageSystem.IsMyID(attackerID))
			{
				hitsComboSystem.Hit();	
				PlayerManageSystem.MakeDamage(attackerID,damage);
			}
			if(isAI==false)
			{
				gameCamera.Shake(1f);
			}
			else
			{
				aiBrain.BeHit();		
			}
			// Passing the attacker id on lets BeDestroy credit the kill.
			if (nowHp == 0)
			{
				BeDestroy(attackerID);
            }
        }

	}
	
	public void Drowned()
	{
		if(!beDestroy)
		{
			// BeDestroy is called with the default -1, so no kill is credited; the raised drag
			// slows the sinking body.
			SendBroadcast(GameBroadcastEventType.SurvivorDrowned,string.Empty);
			GamePool.sprayOfWaterPool.Spawn(transform.position,new Vector3(270,0,0)).GetComponent<ParticleControl>().Active();
			carAudio.PlayFellIntoWater();
            carAudio.Invoke("PlayBubbling", 0.5f);
            rigidbody.drag = 2;
			BeDestroy();
		}
	}
	
	public void PoisonStart()
	{
		// The IsInvoking guard keeps repeated PoisonStart calls from stacking schedules. The first
		// tick comes 3 seconds after the start, then one every 3 seconds.
		if(IsInvoking("Poison")==false)
		{
			InvokeRepeating("Poison",3f,3f);
		}
	}
	
	void Poison()
	{
		// Each tick costs 1 HP, so a car with 5 HP dies on the fifth tick, 15 seconds in, unless
		// PoisonStop runs first. Ticks after death do nothing because of this check.
		if(!beDestroy)
		{
			nowHp--;
			nowHp = nowHp < 0 ? 0 : nowHp;
			carUIs.SetHp(maxHp, nowHp);
			if (nowHp == 0)
			{
                SendBroadcast(GameBroadcastEventType.SurvivorDrowningBeKilledWithPoison, string.Empty);
                Explosion();
				BeDestroy(-1);
            }
			else
			{
				carAudio.PlayBeenPoison();
			}	
		}
	}
	
	public void PoisonStop()
	{
        CancelInvoke("Poison");
	}
	
	void Explosion()
	{
		// The impulse is scaled by the car's mass, so heavier cars are thrown about as hard as
		// light ones. The ignition effect is parented to ignitionPoint so it moves with the wreck.
		rigidbody.AddExplosionForce(30f * rigidbody.mass, transform.position, 1f, 1f, ForceMode.Impulse);
		GamePool.explosionPool.Spawn(transform.position,new Vector3(270,0,0)).GetComponent<ParticleControl>().Active();
		GameObject ignitionPointObj = Instantiate(ignitionPoint_Prefab, ignitionPoint.position, Quaternion.identity) as GameObject;
		ignitionPointObj.transform.parent = ignitionPoint;
		carAudio.PlayExplosion();
	}

    public void BeDestroy(int attackerID = -1)
    {
		if (beDestroy == false)
		{ 	
			// Set first, so another hit or poison tick arriving during teardown returns at once.
			beDestroy = true;
			if(isAI)
			{
				PlayerManageSystem.BeDestroy(id);
			}
			// Drops are spawned before ClearPlayerExpAndScore below, because their size is read
			// from this car's score.
			InstantiateHeartAndExp();
			Explosion();
			planeController.BeDestroy();
			fireControlSystem.BeDestroy();
			funnelSystem.BeDestroy();
			// The core is detached and parked far above the map, so it vanishes at once; the root
			// object lives 10 more seconds.
			carCore.parent = null;
			carCore.position = new Vector3(0, 10000, 0);
            Destroy(carCore.gameObject, 5);
            carUIs.RecycleHpUI();
			RecycleFlagUI();
			if(attackerID != -1)
			{
				killSystem.Kill(attackerID,id);
			}			
			if (isAI == false)
			{
				gameObject.tag = "Untagged";
				gameManager.SurvivorDie(true);
                CancelInvoke("Soliloquize");
            }
			else
			{
				GetComponent<AIBrain>().BeDestroy();
                // The shake weakens with the camera's distance: at 100 units the strength is 1 -
                // 0.444, about 0.56.
                gameCamera.Shake(1f - 0.0044444446f * (gameCamera.transform.position - transform.position).magnitude);
                gameManager.SurvivorDie(false);
            }
			PlayerManageSystem.KillPlayer(attackerID);
			PlayerManageSystem.ClearPlayerExpAndScore(id);
			Invoke("DestroyObj", 10f);
			GameResetSystem.RemoveCar (this);		
		}
    }
	
	public void Recycle()//主要是不要觸發killsystem跟呼叫那些產生章魚做掰的其他事情，它只是做個清潔工摟掉而已
	{
		if (beDestroy==false)
		{ 	
			beDestroy = true;
			if(isAI)
			{
				PlayerManageSystem.BeDestroy(id);
			}
			// Unlike BeDestroy, this leaves the controller and fire control untouched. The core is
			// destroyed after 1 second and the root object 0.1 seconds later.
			funnelSystem.BeDestroy();
			carCore.parent = null;
			carCore.position = new Vector3(0, 10000, 0);
            Destroy(carCore.gameObject, 1);
			Invoke("DestroyObj", 1.1f);
			carUIs.RecycleHpUI();
			RecycleFlagUI();
			GameResetSystem.RemoveCar(this);
		}	
	}
	
	/// <summary>
	/// Stops movement and firing and hides the core, but does not destroy the object, recycle the
	/// UI or leave the reset system.
	/// </summary>
	public void Win()
    {
		if (beDestroy == false)
		{ 		
			beDestroy = true;
            planeController.BeDestroy();
			fireControlSystem.BeDestroy();
			carCore.parent = null;
			carCore.position = new Vector3(0, 10000, 0);	
			CancelInvoke("Soliloquize");
        }
    }
    void DestroyObj()
    {
        Destroy(gameObject);
    }

	/// <summary>
	/// Destroys the object at once, without checking or setting beDestroy and without touching the
	/// reset system.
	/// </summary>
	public void ForceDestroyObj()
	{
		carUIs.RecycleHpUI();
		RecycleFlagUI();
		funnelSystem.BeDestroy();
		Destroy(gameObject);
	}

	void SendBroadcast(GameBroadcastEventType gameBroadcastEventType,string who)
	{
		// The message is skipped when no object tagged BroadcastSystem exists in the scene.
		GameObject broadcastSystemObj = GameObject.FindWithTag("BroadcastSystem");
		if(broadcastSystemObj)
		{
			broadcastSystemObj.GetComponent<BroadcastSystem>().AddNewBroadcastMessage(gameBroadcastEventType, who);
		}
	}
	
	void RecycleFlagUI()
	{
		// Initialize adds a Flag only to AI cars; when there is no Flag, this does nothing.
		Flag flag = GetComponent<Flag>();
		if(flag != null)
		{
			flag.RecycleFlagUI();
		}
	}	

	public void GetHeart()
	{
        // A heart restores 12 HP, capped at maxHp: 45 of 50 becomes 50.
        nowHp += 12;
        if (nowHp > maxHp)
        {
            nowHp = maxHp;
        }
        carUIs.SetHp(maxHp, nowHp);
		carAudio.PlayGetItem();
    }
    public void GetWeapon(WeaponType weaponType)
    {
		fireControlSystem_Props.GetWeapon(id,weaponType);
    }	
	
	/// <summary>
	/// Each pickup is worth 2 experience. Stars and the pickup sound are for the player only,
	/// matching Initialize, which finds starsSystem only for the player. At most one level is
	/// gained per pickup.
	/// </summary>
	public void GetExp()
    {
		if(isAI==false)
		{       
        	starsSystem.GetScore(2);
			carAudio.PlayGetExp();	
		}
		PlayerManageSystem.PlayerGetExp(id,2);
		nowExp += 2;
		bool isLevelUp = CalculateLv();
		if(isLevelUp) LevelUp();
		carUIs.SetLevelAndExp(nowLv, CalculateExpRate(), isLevelUp);
    }
	
	private void InitializeLv()
	{
		
		// Recurses one level at a time until the experience falls short or maxLv is reached.
		// Example: from level 1 with 35 exp it passes 10 and 20, stops at 40, and ends at level 3,
		// where only the last AddFunnel adds a funnel.
		if(nowExp >= GetNextLevelNeedExp(nowLv)) 	//判斷是否足夠升級條件
		{
			if(nowLv<maxLv)		//是否已達滿等了
			{
				nowLv+=1;
				AddFunnel();
				InitializeLv();
			}
		}
	}
	
	private void InitializeFunnel(int lv)
	{
		for(int i=0;i<lv;i++)
		{
			funnelSystem.LevelUp(nowLv);
		}
	}
	
    /// <summary>
    /// Returns true only when a level was actually gained; at maxLv the experience keeps growing
    /// but the level stays put.
    /// </summary>
    private bool CalculateLv()									
    {
		if(nowExp >= GetNextLevelNeedExp(nowLv)) 	//判斷是否足夠升級條件
        {
            if (nowLv < maxLv)		//是否已達滿等了
            {
                nowLv += 1;
				return true;
            }
			return false;
        }
        else
        {
			return false;
        }
    }
	
	/// <summary>
	/// Returns the total experience needed to leave targetLv, doubling from 10. Levels 14 and 15
	/// share 81920, and any other value, including 0, gives 0.
	/// </summary>
	int GetNextLevelNeedExp(int targetLv)
	{
		switch(targetLv)
		{
			case 1:return 10;
			case 2:return 20;
			case 3:return 40;
			case 4:return 80;
			case 5:return 160;
			case 6:return 320;
			case 7:return 640;
			case 8:return 1280;
			case 9:return 2560;
			case 10:return 5120;
			case 11:return 10240;
			case 12:return 20480;
			case 13:return 40960;
			case 14:return 81920;
			case 15:return 81920;
		}
		return 0;
	}
	
	/// <summary>
	/// Progress through the current level as a 0 to 1 fraction: level 3 with 30 exp gives (30 - 20)
	/// / (40 - 20) = 0.5. At level 1 the lower bound comes from GetNextLevelNeedExp(0), which is 0.
	/// </summary>
	float CalculateExpRate()
	{
		int next = GetNextLevelNeedExp(nowLv);
		int down = GetNextLevelNeedExp(nowLv-1);
		float unit = 1.0f / (next - down);
		return unit * (nowExp - down);
	}

    /// <summary>
    /// CalculateLv has already raised nowLv when this runs, so the weapon and the funnel match the
    /// new level.
    /// </summary>
    void LevelUp()
    {
        carUIs.SetHp(maxHp, nowHp);
		fireControlSystem.GetWeapon(id,GetWeaponByLv());	
		AddFunnel();
    }

	void AddFunnel()
	{
		if (nowLv >= 3)
		{
			funnelSystem.LevelUp(nowLv);
		}
	}

	
	/// <summary>
	/// Any level outside 1 to 15 falls back to the level 1 weapon.
	/// </summary>
	WeaponType GetWeaponByLv()
    {
        switch (nowLv)
        {
			case 1:return WeaponType.Lv1;
			case 2:return WeaponType.Lv2;
			case 3:return WeaponType.Lv3;
			case 4:return WeaponType.Lv4;
			case 5:return WeaponType.Lv5;
			case 6:return WeaponType.Lv6;
			case 7:return WeaponType.Lv7;
			case 8:return WeaponType.Lv8;
			case 9:return WeaponType.Lv9;
			case 10:return WeaponType.Lv10;
			case 11:return WeaponType.Lv11;
			case 12:return WeaponType.Lv12;
			case 13:return WeaponType.Lv13;
			case 14:return WeaponType.Lv14;
			case 15:return WeaponType.Lv15;
        }
		return WeaponType.Lv1;
    }

	void InstantiateItem()
	{
		// With int bounds, Random.Range excludes the upper one, so an AI car drops an item half
		// the time, placed 1.5 units above it.
		if(isAI&&UnityEngine.Random.Range(0,2)==0)
		{
			Vector3 pos = new Vector3(transform.position.x,transform.position.y+1.5f,transform.position.z);
			GameObject item = GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().GetRandomWeaponsAndItems();
			item.transform.position = pos;
		}
	}

	void InstantiateHeartAndExp()
    {
        // Base heart count by level: 1 up to level 2, 2 up to level 5, 3 up to level 7, none above
        // that.
        int instHeartCount = 0;
        if (nowLv <= 2)
        {
            instHeartCount = 1;
        }
        else if (nowLv <= 5)
        {
            instHeartCount = 2;
        }
        else if (nowLv <= 7)
        {
            instHeartCount = 3;
        }
        for (int i = 0; i < instHeartCount; i++)
        {
            // Each 0 roll removes a heart and also lowers the loop bound. At level 4 the count
            // starts at 2; a 0 on the first roll leaves 1 heart and ends the loop.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                instHeartCount--;
            }
        }
		float score = PlayerManageSystem.GetPlayerInfo(id).score;
		
		// Total drop experience is a quarter of the score, rounded up and capped at 500; the
		// per-item value is half of that, clamped to 30 to 100. Score 400 gives 100 total and 50
		// per item; score 4000 gives 500 and 100.
		int totalExp = Mathf.CeilToInt(score*0.5f*0.5f);
		totalExp = totalExp>500?500:totalExp;
		int exp = (int)(totalExp*0.5f);
		exp = exp>100?100:exp<30?30:exp;
        GameObject.FindWithTag("HeartCreater").GetComponent<HeartCreater>().InstantiateItem(transform.position, 0, 60, instHeartCount);
		GameObject.FindWithTag("ExpCreater").GetComponent<ExpCreater>().InstantiateItem(transform.position, 0, exp, totalExp,false,false);
		Instantiate(GameObject.FindWithTag("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot>().expLightPointSign,transform.position,Quaternion.identity);
		
    }

	/// <summary>
	/// Only reschedules itself every 30 to 59 seconds; BeDestroy and Win cancel the chain.
	/// </summary>
	void Soliloquize()
	{
        Invoke("Soliloquize", UnityEngine.Random.Range(30, 60));
	}
	
	void CheckHeight()
	{
		// At y -20 or lower the car counts as drowned; the beDestroy check in Drowned stops repeat
		// calls.
		if(transform.position.y<=-20)
		{
			Drowned();
		}
	}

    void Invincible()
    {
    }
	
	void CancelInvincible()
	{
		isInvincible=false;
	}
}
