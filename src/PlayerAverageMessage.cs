/*
 * Builds up to four end-of-round messages comparing a player's figures with an average, then
 * animates them in one at a time. Call Initialized first: it hides all four slots, parks them off
 * to the sides and resets the slot counter. Each Set call then formats an English or Chinese text
 * and hands it to SetMessage, which fills the next free slot. Play, run as a coroutine, finally
 * slides in each filled slot with a sound.
 */
using UnityEngine;
using System.Collections;

public class PlayerAverageMessage : MonoBehaviour {
	
	[SerializeField] TweenPosition message_TweenPosition_01;
	[SerializeField] UILabel message_UILabel_01;
	
	[SerializeField] TweenPosition message_TweenPosition_02;
	[SerializeField] UILabel message_UILabel_02;

	[SerializeField] TweenPosition message_TweenPosition_03;
	[SerializeField] UILabel message_UILabel_03;
	
	[SerializeField] TweenPosition message_TweenPosition_04;
	[SerializeField] UILabel message_UILabel_04;

	/// <summary>
	/// Number of messages set since Initialized; it picks the slot SetMessage fills next and bounds
	/// the loop in Play.
	/// </summary>
	int nowMessageIndex;

	[SerializeField] AudioClip messageIn_Sound;

	public void Initialized(){
		nowMessageIndex = 0;
		message_TweenPosition_01.gameObject.SetActive(false);
		message_TweenPosition_02.gameObject.SetActive(false);
		message_TweenPosition_03.gameObject.SetActive(false);
		message_TweenPosition_04.gameObject.SetActive(false);

		// The first and third slots start at x = -300 and the second and fourth at +300, so
		// neighbouring messages begin on opposite sides.
		message_TweenPosition_01.transform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
		message_TweenPosition_02.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);
		message_TweenPosition_03.transform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
		message_TweenPosition_04.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);
	}

	/// <summary>
	/// The figure is how far count is above averageCount. With count 15 and average 10: 15 / 10 =
	/// 1.5, times 100 is 150, rounded to 150, minus 100 gives 50%. The division is done in float
	/// because averageCount is a float, and a count below average gives a negative figure, such as
	/// -20 for 8 against 10.
	/// </summary>
	public void SetKillCountMessage(int count, float averageCount){
		// Any language value other than the exact string English falls through to the Chinese
		// text.
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Kills is " + count + ", Greater than the average " + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
		else {
			SetMessage("干得好！你的击杀数为" + count + "，比其他玩家的平均水平高出" + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
	}
	
	/// <summary>
	/// Same percentage formula as SetKillCountMessage, applied to the hits count.
	/// </summary>
	public void SethitsComboMessage(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Hits is " + count + ", Greater than the average " + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
		else {
			SetMessage("干得好！你的连击数为" + count + "，比其他玩家的平均水平高出" + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
	}

	public void SetKillsComboMessage(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Multiple is " + count + ", Greater than the average " + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
		else {
			SetMessage("干得好！你的连杀数为" + count + "，比其他玩家的平均水平高出" + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
	}

	public void SetScoreMessage(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Scores is " + count + ", Greater than the average " + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
		else {
			SetMessage("干得好！你的得分为" + count + "，比其他玩家的平均水平高出" + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
	}

	public void SetDamageMessage(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Damage is " + count + ", Greater than the average " + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
		else {
			SetMessage("干得好！你对敌人造成" + count + "伤害，比其他玩家的平均水平高出" + (Mathf.RoundToInt((count / averageCount) * 100.0f) - 100).ToString() + "%");
		}
	}

	/// <summary>
	/// These personal-average messages print averageCount as it is instead of a percentage, so a
	/// float such as 3.5 appears with its decimals.
	/// </summary>
	public void SetMyAverageKills(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Kills is " + count + ", Greater than your average " + averageCount);
		}
		else {
			SetMessage("干得好！你的击杀数为" + count + "，高于你的平均水平" + averageCount + "个");
		}
	}

	public void SetMyAverageComboKills(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Best Multiple is " + count + ", Greater than your average " + averageCount);
		}
		else {
			SetMessage("干得好！你的最高连杀数为" + count + "，高于你的平均水平" + averageCount + "个");
		}
	}

	public void SetMyAverageComboHits(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Best Hits is " + count + ", Greater than your average " + averageCount);
		}
		else {
			SetMessage("干得好！你的最高连击数为" + count + "，高于你的平均水平" + averageCount + "个");
		}
	}

	public void SetMyAverageScore(int count, float averageCount){
		if(Localization.language == "English"){
			SetMessage("Great Job! Your Scores is " + count + ", Greater than your average " + averageCount);
		}
		else {
			SetMessage("干得好！你的分数为" + count + "，高于你的平均水平" + averageCount + "分");
		}
	}

	/// <summary>
	/// Slots fill strictly in call order. After the fourth message the switch matches no case, so
	/// later texts are not shown while nowMessageIndex still grows.
	/// </summary>
	void SetMessage(string message){
		switch(nowMessageIndex){
		case 0:
			message_TweenPosition_01.gameObject.SetActive(true);
			message_UILabel_01.text = message;
			break;
		case 1:
			message_TweenPosition_02.gameObject.SetActive(true);
			message_UILabel_02.text = message;
			break;
		case 2:
			message_TweenPosition_03.gameObject.SetActive(true);
			message_UILabel_03.text = message;
			break;
		case 3:
			message_TweenPosition_04.gameObject.SetActive(true);
			message_UILabel_04.text = message;
			break;
		}
		nowMessageIndex++;
	}

	/// <summary>
	/// Start this as a coroutine after the Set calls, since it only walks the slots counted so far.
	/// Each step waits 0.25 s, plays the sound at the world origin and restarts that slot's tween,
	/// so four messages have all started moving about one second after the start.
	/// </summary>
	public IEnumerator Play(){
		for(int i = 0; i < nowMessageIndex; i++){
			yield return new WaitForSeconds(0.25f);
			AudioSource.PlayClipAtPoint(messageIn_Sound, Vector3.zero);
			switch(i){
				case 0:
					message_TweenPosition_01.ResetToBeginning();
					message_TweenPosition_01.PlayForward();
					break;
				case 1:
					message_TweenPosition_02.ResetToBeginning();
					message_TweenPosition_02.PlayForward();
					break;
				case 2:
					message_TweenPosition_03.ResetToBeginning();
					message_TweenPosition_03.PlayForward();
					break;
				case 3:
					message_TweenPosition_04.ResetToBeginning();
					message_TweenPosition_04.PlayForward();
					break;
			}
		}
	}
}
