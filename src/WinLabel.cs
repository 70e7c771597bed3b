/*
 * Reveals a win message piece by piece on a UILabel, playing a sound per piece. `Active` chooses
 * the pieces by `Localization.language`, clears the label and starts the coroutine. `Reset` stops
 * it and clears the label.
 */
using UnityEngine;
using System.Collections;

public class WinLabel : MonoBehaviour {

	[SerializeField]
	private UILabel win_UILabel;
	[SerializeField]
	private string[] text;
	[SerializeField]
	private AudioClip sound;

	public void Active(){
		// Languages other than these two keep the serialized text array.
		switch (Localization.language) {
		case "简体中文":
			text=new string[]{"幸","存","成","功"};
			break;
		case "English":
			text=new string[]{"  W"," I"," N"};
			break;

		}
		win_UILabel.text=string.Empty;
		// Started by name so Reset can stop it with the same string.
		StartCoroutine("WinAnimation");
	}

	public void Reset(){
		StopCoroutine("WinAnimation");
		win_UILabel.text=string.Empty;
	}

	/// <summary>
	/// One second delay, then a piece every half second: three English pieces appear at 1, 1.5 and
	/// 2 seconds.
	/// </summary>
	IEnumerator WinAnimation(){
		yield return new WaitForSeconds(1);
		for(int i=0;i<text.Length;i++){
			win_UILabel.text+=text[i].ToString();
			PlaySound();
			yield return new WaitForSeconds(0.5f);
		}
	}

	private void PlaySound(){
		// Plays at the world origin through a temporary source.
		AudioSource.PlayClipAtPoint(sound,Vector3.zero);
	}
}
