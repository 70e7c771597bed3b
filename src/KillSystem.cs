/*
 * Keeps one PlayerKillInfo per killer id and updates that killer's streak on each kill. Streaks
 * above one are announced through the broadcast system, and when the killer is the local player a
 * praise sound plays and the combo UI updates. Reset drops all records so every streak starts
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class KillSystem : MonoBehaviour {
	[SerializeField]
	BroadcastSystem broadcastSystem;
	List<PlayerKillInfo> playerKillInfos = new List<PlayerKillInfo>();

	[SerializeField]
	ComboUI comboUI;

	[SerializeField]
	AudioClip nice_AudioClip;
	[SerializeField]
	AudioClip good_AudioClip;
	[SerializeField]
	AudioClip great_AudioClip;
	[SerializeField]
	AudioClip excellent_AudioClip;
	[SerializeField]
	AudioClip godlike_AudioClip;

	public void Kill (int killerID, int deadID) {
		bool isFound = false;
		for (int i = 0; i < playerKillInfos.Count; i++) {
			if (playerKillInfos[i].id == killerID) {
				playerKillInfos[i].Kill ();
				isFound = true;
				// A killer's first recorded kill takes the add branch below, so nothing is
				// broadcast or shown for it, and case 1 in the switch is never reached from here.
				if (playerKillInfos[i].killCombo > 1) {
					broadcastSystem.Kill (killerID, deadID, playerKillInfos[i].killCombo);

					if (PlayerManageSystem.IsMyID (killerID)) {
						switch (playerKillInfos[i].killCombo) {
						case 1:
							break;
						case 2:
							Play_Nice ();
							break;
						case 3:
							Play_Good ();
							break;
						case 4:
							Play_Great ();
							break;
						case 5:
							Play_Excellent ();
							break;
						case 6:
							Play_Godlike ();
							break;
						// Seven or more kills in a streak reuse the godlike clip.
						default:
							Play_Godlike ();
							break;
						}
					}
				}

				if (PlayerManageSystem.IsMyID (killerID)) {
					// Outside the streak check, so the combo UI also shows 1 when a known player's
					// streak starts over.
					comboUI.SetCombo (playerKillInfos [i].killCombo);
				}

				break;
			}
		}

		// Either branch of Kill leaves a new record's killCombo at 1, since it starts at 0.
		if (!isFound) {
			playerKillInfos.Add (new PlayerKillInfo (killerID));
			playerKillInfos [playerKillInfos.Count - 1].Kill ();
		}
	}

	/// <summary>
	/// Returns null for an id with no kills since the last Reset.
	/// </summary>
	public PlayerKillInfo GetPlayerKillInfo (int id) {
		for (int i = 0; i < playerKillInfos.Count; i++) {
			if (playerKillInfos [i].id == id) {
				return playerKillInfos [i];
			}
		}
		return null;
	}

	public void Reset () {
		playerKillInfos.Clear ();
	}

	public void Play_Nice () {
		AudioSource.PlayClipAtPoint (nice_AudioClip, Vector3.zero);
	}
	
	public void Play_Good () {
		AudioSource.PlayClipAtPoint (good_AudioClip, Vector3.zero);
	}

	public void Play_Great () {
		AudioSource.PlayClipAtPoint (great_AudioClip, Vector3.zero);
	}

	public void Play_Excellent () {
		AudioSource.PlayClipAtPoint (excellent_AudioClip, Vector3.zero);
	}

	public void Play_Godlike () {
		AudioSource.PlayClipAtPoint (godlike_AudioClip, Vector3.zero);
	}
}
