/*
 * Shows game messages in two ways. One is a stack of text labels instantiated as children of this
 * object; the other is one kill panel with killer, victim and a localized combo title that hides
 * after four seconds. Before each label is added, messageList drops entries destroyed elsewhere,
 * and after it is added all labels are restacked. Reset destroys all labels and hides the panel.
 */
using System.Collections;
using UnityEngine;

public class BroadcastSystem : MonoBehaviour
{
	//--------------------------

	[SerializeField]
	UILabel broadcastMessage_Prefab;

	GameManager  gameManager;

	//--------------------------

	[SerializeField]
	GameObject killUI;

	[SerializeField]
	UILocalize killMessage_UILocalize;

	[SerializeField]
	UILabel killer_UILabel;

	[SerializeField]
	UILabel Dead_UILabel;

	//--------------------------
	
	ArrayList messageList = new ArrayList();

	//---------------------------
	
	void Start()
	{
		gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
	}
	//---------------------------

	public void KillCombo(int id, int killCombo)
	{
		// Combos from 2 to 5 get their own suffix; any other value, including 1 or 0, uses the
		// default suffix.
		switch (killCombo)
		{
			case 2:
			AddNewBroadcastMessage(PlayerManageSystem.GetPlayerInfo(id).name  + " : 双杀");
				break;
			case 3:
			AddNewBroadcastMessage(PlayerManageSystem.GetPlayerInfo(id).name  + " : 三杀");
				break;
			case 4:
			AddNewBroadcastMessage(PlayerManageSystem.GetPlayerInfo(id).name  + " : 四杀");
				break;
			case 5:
			AddNewBroadcastMessage(PlayerManageSystem.GetPlayerInfo(id).name  + " : 五杀");
				break;
			default:
			AddNewBroadcastMessage(PlayerManageSystem.GetPlayerInfo(id).name  + " : 大杀特杀");
				break;
		}
	}


	public void Kill(int killerID, int deadID, int killCombo)
	{
		// A combo above 5, or 0 or below, falls to the default key.
		switch (killCombo)
		{
			case 1:
				killMessage_UILocalize.key = "Kill";
				break;
			case 2:
				killMessage_UILocalize.key = "DoubleKills";
				break;
			case 3:
				killMessage_UILocalize.key = "TripleKills";
				break;
			case 4:
				killMessage_UILocalize.key = "UltraKill";
				break;
			case 5:
				killMessage_UILocalize.key = "Rampage";
				break;
			default:
				killMessage_UILocalize.key = "KillingSpree";
				break;
		}
	

		// Turning the component off and on runs its enable handling again, so the new key is
		// applied.
		killMessage_UILocalize.enabled = false;
		killMessage_UILocalize.enabled = true;

		killer_UILabel.text   = PlayerManageSystem.GetPlayerInfo(killerID).name;
		Dead_UILabel.text     = PlayerManageSystem.GetPlayerInfo(deadID).name;

		killUI.SetActive(true);

		// Cancelling first restarts the timer, so a new kill shown during an earlier one stays up
		// the full four seconds.
		CancelInvoke("HideKillUI");
		Invoke("HideKillUI", 4);
	}

	void HideKillUI()
	{
		killUI.SetActive(false);
	}

	//-------------消息特效创建-----------
	public void AddNewBroadcastMessage(GameBroadcastEventType gameBroadcastEventType, string whoOrWhere)
	{
		ClearNull();

		Transform message = InstanitateBroadcastMessage(CombineContent(gameBroadcastEventType, whoOrWhere));
		
		messageList.Add(message);
		
		//改变位置
		SetBroadcastMessagePosition();
	}

	public void AddNewBroadcastMessage(string message)
	{
		ClearNull();
		
		Transform messageTransform = InstanitateBroadcastMessage(message);

		messageList.Add(messageTransform);
		
		//改变位置
		SetBroadcastMessagePosition();
	}
	
	
	//生成一个新的UI
	Transform InstanitateBroadcastMessage(string message)
	{
		UILabel uiLabel         = Instantiate(broadcastMessage_Prefab);
		
		uiLabel.text            = message;

		uiLabel.gameObject.SetActive(false);

		uiLabel.gameObject.SetActive(true);

		uiLabel.transform.parent = transform;

		uiLabel.transform.localScale = Vector3.one;

		return uiLabel.transform;
	}

	//有的已经消失了,将其从list里面移出
	void ClearNull()
	{
		if (messageList.Count > 0)
		{
			// The loop goes backwards so that RemoveAt does not shift entries that are still to be
			// checked.
			for (int i = messageList.Count - 1; i >= 0 ; i--)
			{
				Transform t = messageList[i] as Transform;

				// A destroyed Unity object compares equal to null, which is how labels removed by
				// other code are found.
				if (t == null)
				{
					messageList.RemoveAt(i);
				}
			}
		}
	}

	void ClearAll()
	{
		if (messageList.Count > 0)
		{
			for (int i = messageList.Count - 1; i >= 0 ; i--)
			{
				Transform t = messageList[i] as Transform;
				
				if (t)
				{
					Destroy(t.gameObject);
				}

				messageList.RemoveAt(i);
			}
		}
	}

	//改变位置
	void SetBroadcastMessagePosition()
	{
		if (messageList.Count > 0)
		{
			int row = 0;

			// The last (newest) entry gets row 0 at y 0, and with three labels the oldest ends at
			// y 80, 40 units per row.
			for (int i = messageList.Count - 1; i >= 0; i--)
			{
				Transform t = messageList[i] as Transform;

				t.localPosition = new Vector3(0, row * 40, 0);

				row ++;
			}
		}
	}
	//------------

	//------------

	//重置
	public void Reset()
	{
		ClearAll();
		killUI.SetActive(false);
	}

	//----------

	string CombineContent(GameBroadcastEventType gameBroadcastEventType, string whoOrWhere)
	{
		return whoOrWhere + Localization.Get(gameBroadcastEventType.ToString());
	}
}
