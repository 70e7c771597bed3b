/*
 * While a match runs, measures how long the app spent in the background. On resume it simulates
 * what happened meanwhile: other players gain random experience and other cars jump to random
 * spots. The local car moves forward within its range limit and may take damage.
 */
using UnityEngine;

public class BackgroundManagement : MonoBehaviour
{
	bool isPause   = false;

	float time = 0f;

	ExpCreater  expCreater;

	GameCamera gameCamera;

	//----------------

	private void Start()
	{
		expCreater  = GameObject.FindWithTag("ExpCreater").GetComponent<ExpCreater>();

		gameCamera   = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
	}

	void OnApplicationPause()
	{
		if (GameManager.gameState == GameState.Start)
		{
			Debug.Log("OnApplicationPause : " + isPause);

			// The handler gets no pause flag, so isPause flips on each call to tell entering the
			// background from returning.
			if (!isPause)
			{
				//进入后台
				isPause = true;

				time = Time.realtimeSinceStartup;
			}
			else
			{
				//回到前台
				isPause = false;

				//根据时间计算
				int passTime = Mathf.CeilToInt(Time.realtimeSinceStartup - time);

				Debug.Log(passTime);
	
				//重设玩家的经验
				for (int i = 0; i < PlayerManageSystem.playerInfos.Count; i++)
				{
					if (!PlayerManageSystem.IsMyID(i))
					{
						PlayerManageSystem.PlayerGetExp(i, Random.Range(0, passTime * 3));
					}
				}

				//模拟飞机的运动轨迹
				SimulatePlanePositionOffset(passTime);

				//模拟玩家角色掉血
				SimulatePlayerDamage(passTime);
			}
		}
	}

	//----------------

	void SimulatePlanePositionOffset(int passTime)
	{
		for (int i = 0; i < GameResetSystem.cars.Count; i++)
		{
			//非自己,持续移动
			if (GameResetSystem.cars[i].id != PlayerManageSystem.myID)
			{
				// A random point in the unit circle is moved from the XY plane to XZ so the offset
				// is horizontal, then scaled by 50 per second away.
				Vector3 offset  = Random.insideUnitCircle;

				offset.z = offset.y;
				offset.y = 0;

				GameResetSystem.cars[i].transform.position = GameResetSystem.cars[i].transform.position + offset * 50 * passTime;
				GameResetSystem.cars[i].transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
			}
			//自己,持续移动,每次增加一些经验
			else
			{
				GameResetSystem.cars[i].planeController.MoveRangeLimit(GameResetSystem.cars[i].transform.position + GameResetSystem.cars[i].transform.forward * 50 * passTime);

				//推的太久了,再给些经验
				if (passTime > 7)
				{
					expCreater.InstantiateItem(GameResetSystem.cars[i].transform.position, 50, 380, 100, false, true);
				}
			}
		}
	}

	void SimulatePlayerDamage(int passTime)
	{
		int hurtPoint = 0;

		// passTime / 10 is already integer division, so 25 s gives 2 chances, each adding one hurt
		// point with probability one half.
		int chances = Mathf.FloorToInt(passTime / 10);

		for (int i = 0; i < chances; i++)
		{
			if (Random.Range(0, 2) == 1)
			{
				hurtPoint ++;
			}
		}

		if (hurtPoint > 0)
		{
			for (int i = 0; i < GameResetSystem.cars.Count; i++)
			{
				//自己被炸了
				if (GameResetSystem.cars[i].id == PlayerManageSystem.myID)
				{
					GameResetSystem.cars[i].BeHit(hurtPoint, -99);
					
				}
			}
		}
	}
}
