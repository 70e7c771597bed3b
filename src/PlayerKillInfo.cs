/*
 * Tracks one player's total kills and streak: a kill within 10 s of the previous one extends the
 * streak, otherwise it starts again at 1, and each kill adds 5 × (1 + 0.1 × streak) to the score,
 * 5.5 at a streak of 1 and 6.5 at 3.
 */
using UnityEngine;

public class PlayerKillInfo  {
	public int id;
	public int killCombo = 0;
	public int killCount = 0;
	public float killComboScore = 0;

	public float lastTime;

	public PlayerKillInfo (int id) {
		this.id = id;
	}

	public void Kill () {
		if (Time.time - lastTime <= 10f) {
			killCombo++;
		} else {
			killCombo = 1;
		}

		killComboScore += (1 + killCombo * 0.1f) * 5;

		killCount++;
		lastTime = Time.time;
	}
}
