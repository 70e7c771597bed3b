/*
 * Drives a computer-controlled car: it takes collect tasks from a shared task system and, while it
 * has none, chooses between attacking, fleeing and wandering on a timer. Start begins a one-second
 * RequestTask poll and the first Think. Think then reschedules itself every one or two seconds: it
 * scans nearby cars, scores an emotion value and turns that score into an AIState, which Do acts
 * on. Steering goes through AIPlaneControl targets and angle offsets, while Update turns the
 * isWantToUseTurbo and isWantToFire flags into turbo and fire calls each frame.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;

public class AIBrain : MonoBehaviour 
{
	private Car car;
	private AIPlaneControl aiPlaneControl;
	private AITaskSystem aiTaskSystem;
	private Turbo turbo;
	private FireControlSystem fireControlSystem;
	private Transform myTransform;

	private Task nowTask;
	private bool isWorkingTask;

	/// <summary>
	/// Rebuilt by LookAround on every Think and holds each other car from the shared list that is
	/// within 350 units.
	/// </summary>
	private List<Car> enemys=new List<Car>();//附近可能敌人
	/// <summary>
	/// Starts at 50 and drops by 100 for each close enemy behind the car. It can be forced to 100
	/// at random, or to 0 or 100 by BeHit, and CalculateState maps it to aiState.
	/// </summary>
	private int emotionValue;
	private AIState aiState;
	private Car targetEnemy;
	/// <summary>
	/// Scene object created in Start. RunAway moves it 100 units along runAwayDirection, and it
	/// serves as the steering target while fleeing.
	/// </summary>
	private Transform runAwayPoint;

	private AIFeature aiFeature;

	/// <summary>
	/// Set by tasks and states, and Update calls UseTurbo each frame while it is true.
	/// WantToStopTurbo clears it and stops the turbo only if nothing sets it again during the
	/// delay.
	/// </summary>
	private bool isWantToUseTurbo;
	private bool isWantToFire;
	/// <summary>
	/// True while Fire is shooting at a target, and UseTurbo will not engage the turbo while it is
	/// set.
	/// </summary>
	private bool firing;
	/// <summary>
	/// Records whether turbo.Use has been called, so that Use and Stop are each sent only once per
	/// switch.
	/// </summary>
	private bool isUsingTurbo;

	private Vector3 runAwayDirection;

	private void Start()
	{
		//设置逃跑点
		runAwayPoint=new GameObject("RunAwayPoint").transform;

		myTransform=transform;
		aiPlaneControl=GetComponent<AIPlaneControl>();
		car=GetComponent<Car>();
		turbo=GetComponent<Turbo>();
		fireControlSystem=GetComponentInChildren<FireControlSystem>();
		// Found by tag, so the scene needs an object tagged AITaskSystem when this component
		// starts.
		aiTaskSystem=GameObject.FindWithTag("AITaskSystem").GetComponent<AITaskSystem>();

		// Polls every second until a task is taken; RequestTask cancels this repeat itself, and
		// ending or cancelling the task starts it again.
		InvokeRepeating("RequestTask",1,1);
		Invoke("Think",1);
	}

	private void Update()
	{
		// A task whose target is gone ends here, which frees the task and restarts polling.
		if(isWorkingTask && nowTask.target==null)
		{
			EndTask();
		}

		if(isWantToUseTurbo)
		{
			UseTurbo();
		}

		if(isWantToFire)
		{
			Fire();
		}
	}

	public void Initialized(AIFeature aiFeature)
	{
		this.aiFeature=aiFeature;
	}

	/// <summary>
	/// Removes the flee marker and cancels the timed calls, so no more requests or thinking run
	/// after the car is destroyed.
	/// </summary>
	public void BeDestroy()
	{
		Destroy(runAwayPoint.gameObject);//销毁逃走点的物体
		CancelInvoke("RequestTask");
		CancelInvoke("UseTurbo");
		CancelInvoke("RandomFire");
		CancelInvoke("Think");
	}

	#region 任务

	//向任务系统请求任务
	private void RequestTask()
	{
		//requestTask为null的时候，说明任务系统中暂时没有被请求的任务
		Task requestTask=aiTaskSystem.RequestTask(myTransform.position);

		if(requestTask!=null)//目前只搞收集任务
		{
			if(Random.Range(1,11)<=10)
			{
				nowTask=requestTask;
				WorkingTask();
				CancelInvoke("RequestTask");
			}else
			{
				CancelInvoke("RequestTask");
				InvokeRepeating("RequestTask",10,1);
			}
		}
	}
	
	//结束任务
	private void EndTask()
	{
		// Removes the task from the shared system before clearing it. Polling resumes only while
		// the car is alive, and the turbo is released after one to two seconds unless something
		// wants it again.
		aiTaskSystem.RemoveTask(nowTask);
		isWorkingTask=false;
		nowTask=null;
		if(!car.beDestroy)
		{
			InvokeRepeating("RequestTask",1,1);
		}
		StartCoroutine(WantToStopTurbo(Random.Range(1f,2.1f)));
	}
	
	//取消任务
	private void CancelTask()
	{
		// Polling restarts only if a task was active, because RequestTask stopped its own repeat
		// when it took that task. The task is not removed from the task system here.
		if(isWorkingTask)
		{
			InvokeRepeating("RequestTask",1,1);
		}
		isWorkingTask=false;
		nowTask=null;
		StartCoroutine(WantToStopTurbo(Random.Range(1f,2.1f)));
	}
	
	//工作在任务中
	private void WorkingTask()
	{
		isWorkingTask=true;

		//根据不同的任务类型做出不同的动作
		switch(nowTask.taskType)
		{
			case TaskType.Collect:Collect();break;
		}
	}

	//收集金币
	private void Collect()
	{
		// An offset of 0 makes GetAngle pick zero, so the car heads straight at the target, with
		// turbo wanted for the whole trip.
		aiPlaneControl.angleOffset=0;
		aiPlaneControl.SetTarget(nowTask.target);
		isWantToUseTurbo=true;
	}

	#endregion

	#region 普通状态
	private void Fire()
	{
		if(!fireControlSystem.beDestroy && !turbo.isUsing)
		{
			// Shoots only at a target within 60 degrees of the nose; otherwise firing is cleared,
			// so UseTurbo can engage again.
			if(targetEnemy!=null && Vector3.Angle(myTransform.forward,targetEnemy.transform.position-myTransform.position)<60f)
			{
				firing=true;
				fireControlSystem.Fire();
			}else
			{
				firing=false;
			}
		}
	}

	//使用涡轮
	private void UseTurbo()
	{
		if(!isUsingTurbo && !firing)
		{
			isUsingTurbo=true;
			turbo.Use();
		}
	}
	
	//关闭涡轮
	private void StopTurbo()
	{
		if(isUsingTurbo)
		{
			isUsingTurbo=false;
			turbo.Stop();
		}
	}

	//是否准备关闭涡轮
	private IEnumerator WantToStopTurbo(float delay)//延迟关闭推力
	{
		// Clearing the flag first stops Update from re-engaging the turbo. If a state sets the
		// flag again before the delay ends, the stop is skipped.
		isWantToUseTurbo=false;
		yield return new WaitForSeconds(delay);
		if(!isWantToUseTurbo)
		{
			StopTurbo();
		}
	}

	#endregion

	#region Around&Think&do
	//Around
	private void LookAround()
	{
		enemys.Clear();

		for(int i=0;i<GameResetSystem.cars.Count;i++)
		{
			if(GameResetSystem.cars[i]!=car)
			{
				if((GameResetSystem.cars[i].transform.position-car.transform.position).sqrMagnitude<122500f)//350*350
				{
					enemys.Add(GameResetSystem.cars[i]);
				}
			}
		}
	}

	//Think
	private void Think()
	{
		LookAround();
		CalculateMyEmotionValue();
		CalculateState();

		Do();
		// The int Range excludes its upper bound, so the next think comes after 1 or 2 seconds.
		Invoke("Think",Random.Range(1,3));
	}

	//Do
	private void Do()
	{
		// With enemies near, a one-in-five chance per think drops any task so the state machine
		// takes over.
		if(enemys.Count>0 && Random.Range(0,5)==0)
		{
			CancelTask();
		}

		// States act only when there is no task, so a task's steering stays in place while it
		// runs.
		if(!isWorkingTask)
		{
			switch(aiState)
			{
			case AIState.Attack:AttackState();break;
			case AIState.RunAway:RunAwayState();break;
			case AIState.Stroll:StrollState();break;
			}
		}
	}


	#endregion

	#region AIState
	private void AttackState()
	{
		// Attacking drops the turbo want and stops the turbo at once, because Fire refuses to
		// shoot while turbo.isUsing is set.
		isWantToFire=true;

		isWantToUseTurbo=false;
		StopTurbo();
		Attack();
	}

	private void StrollState()
	{
		//随机加速和 减速
		if(Random.Range(0,10)==0)
		{
			// Called directly without setting isWantToUseTurbo, so the turbo stays on until
			// AttackState or a WantToStopTurbo call stops it.
			UseTurbo();
		}
		aiPlaneControl.angleOffset=45;
		aiPlaneControl.SetTarget_Player();
	}

	private void RunAwayState()
	{
		isWantToFire=false;
		firing=false;

		isWantToUseTurbo=true;
		RunAway();
		aiPlaneControl.angleOffset=5;
		aiPlaneControl.SetTarget(runAwayPoint);
	}
	#endregion
	
	#region 设置状态
	//攻击
	private void Attack()
	{
		// Picks a random nearby car when no target is held. Beyond 350 units it boosts, and beyond
		// 500 it drops the target so a later think picks again.
		if(targetEnemy==null)
		{
			if(enemys.Count>0)
			{
				targetEnemy=enemys[Random.Range(0,enemys.Count)];

				// Checks that the Unity object still exists before steering at it.
				if(targetEnemy)
				{
					aiPlaneControl.SetTarget(targetEnemy.transform);
				}
			}
		}else
		{
			if((targetEnemy.transform.position-myTransform.position).sqrMagnitude>350f*350f)
			{
				UseTurbo();
			}

			if((targetEnemy.transform.position-myTransform.position).sqrMagnitude>500f*500f)
			{
				targetEnemy=null;
			}
		}

		// With ammunition the offset is 10 degrees for aiming. When ammunition runs out, 360 lets
		// GetAngle pick any heading, so the car no longer lines up on the target.
		if(fireControlSystem.weapon.ammunitionQuantity>0)
		{
			aiPlaneControl.angleOffset=10;
		}else
		{
			aiPlaneControl.angleOffset=360;
		}
	}

	#endregion

	#region UseState
	//计算自己情绪值
	private void CalculateMyEmotionValue()
	{
		// Example: two enemies within 50 units (2500 squared) and more than 90 degrees off the
		// nose give 50 - 200 = -150, which maps to RunAway. With none, the score stays 50 and maps
		// to Attack.
		int scaleOfThreatFactor=0;

		emotionValue=50;

		if(car.nowHp<=1 ) 								emotionValue+=scaleOfThreatFactor;
		else
		{
			for(int i=0;i<enemys.Count;i++)
			{
				if((myTransform.position-enemys[i].transform.position).sqrMagnitude<2500f && Vector3.Angle(myTransform.forward,enemys[i].transform.position-myTransform.position)>90f)
				{
					scaleOfThreatFactor-=100;
				}
			}
			emotionValue+=scaleOfThreatFactor;
		}

		//随机化情感值
		if(Random.Range(0,5)==0)
		{
			emotionValue=100;
		}
	}

	//计算状态
	private void CalculateState()
	{
		// Easy flees at 20 or below, Normal and Hard flee at 25 or below, and each attacks
		// otherwise.
		switch(aiFeature)
		{
		case AIFeature.Easy:
			if(emotionValue>=21) 						aiState=AIState.Attack;
			else if(emotionValue<=20)					aiState=AIState.RunAway;
			else 										aiState=AIState.Stroll;
			break;
		case AIFeature.Normal:
			if(emotionValue>=26) 						aiState=AIState.Attack;
			else if(emotionValue<=25)					aiState=AIState.RunAway;
			else 										aiState=AIState.Stroll;
			break;
		case AIFeature.Hard:
			if(emotionValue>=26) 						aiState=AIState.Attack;
			else if(emotionValue<=25)					aiState=AIState.RunAway;
			else 										aiState=AIState.Stroll;
			break;
		}
	}
	#endregion

	#region 逃跑
	private void RunAway()
	{
		// With no enemies the heading is random, with one it points directly away, and with two it
		// points away from the sum of their offsets.
		if(enemys.Count==0)
		{
			// A random heading on the ground plane.
			runAwayDirection=Quaternion.Euler(0, Random.Range(0, 360), 0)*Vector3.forward;
		}else if(enemys.Count==1)
		{
			runAwayDirection=-(enemys[0].transform.position-myTransform.position).normalized;
		}else if(enemys.Count==2)
		{
			runAwayDirection=-(enemys[0].transform.position-myTransform.position+(enemys[1].transform.position-myTransform.position)).normalized;
		}else
		{
			// Three or more enemies: each neighbouring pair of enemy offsets is averaged, and
			// CalculateRunAwayDirection folds these down to one direction.
			List<Vector3> lastDirections=new List<Vector3>();
			
			for(int i=0;i<enemys.Count-1;i++)
			{
				lastDirections.Add((enemys[i].transform.position-myTransform.position+(enemys[i+1].transform.position-myTransform.position)).normalized);
			}

			runAwayDirection=CalculateRunAwayDirection(lastDirections);
		}

		runAwayPoint.position=myTransform.position+runAwayDirection*100;//设置模拟坐标系
	}

	/// <summary>
	/// 计算逃跑方向递归算法
	/// </summary>
	/// <returns>The run away direction.</returns>
	/// <param name="lastDirections">Last directions.</param>
	private Vector3 CalculateRunAwayDirection(List<Vector3> lastDirections)
	{
		List<Vector3> newDirections=new List<Vector3>();
		
		// Each pass averages neighbouring pairs until one direction is left, which is negated to
		// point away from the enemies. A list with only one entry gives an empty list and endless
		// recursion.
		for(int i=0;i<lastDirections.Count-1;i++)
		{
			newDirections.Add((lastDirections[i]+lastDirections[i+1]).normalized);
		}
		
		// Example: three enemies give two pair directions, which fold into one here and are
		// returned negated. Four enemies need one more pass.
		if(newDirections.Count==1)
		{
			return -newDirections[0];
		}

		return CalculateRunAwayDirection(newDirections);
	}
	#endregion

	//被攻击后
	public void BeHit()
	{
		//60%的几率  平息下来  40%的情绪达到最高点
		int random=UnityEngine.Random.Range(0,5);
		// Range(0,5) gives 0 to 4, so values 0 to 2 set the score to 0 and the car flees, while 3
		// and 4 set 100 and it attacks. CalculateState and Do then act at once instead of waiting
		// for Think.
		if(random<3)
		{
			emotionValue=0;
		}else
		{
			emotionValue=100;
		}

		CalculateState();
		Do();
	}
}
