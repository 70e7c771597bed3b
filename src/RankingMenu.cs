/*
 * Shows the end-of-round ranking. Callers fill it through SetRanking, SetScore and SetRewards,
 * then OpenMenu activates it and plays a timed sequence. The score tween starts at once and the
 * new-score badge at 0.25 s. The four reward counters start at 0.5–1.25 s and count over 1 s each.
 * The money total counts from 0.5 s over 2.25 s with a tick sound, and MoneyUI's animation starts
 * at 2.75 s, as that counter finishes.
 */
using UnityEngine;
using System.Collections;

public class RankingMenu : MonoBehaviour
{
	[SerializeField]
	private MoneyUI moneyUI;
	
	[SerializeField]
	private UILabel ranking_UILabel;
	[SerializeField]
	private UILabel score_UILabel;
	//------
	[SerializeField]
	private GameObject tapToContinue;
	//------
	[SerializeField]
	private GameObject newScoreUI;
	[SerializeField]
	private TweenCombo score_tweenCombo;
	[SerializeField]
	private TweenCombo new_tweenCombo;
	//------
	[SerializeField]
	private AudioClip di_AudioClip;

	//--------

	[SerializeField]
	private UILabel money_UILabel;
	[SerializeField]
	private UILabel scoreRewards_UILabel;
	[SerializeField]
	private UILabel killRewards_UILabel;
	[SerializeField]
	private UILabel killComboRewards_UILabel;
	[SerializeField]
	private UILabel hitsComboRewards_UILabel;

	//--------

	private bool isNewScore;

	private int getMoney;
	private int scoreRewards;
	private int killRewards;
	private int killComboRewards;
	private int hitsComboRewards;

	//--------

	public void OpenMenu()
	{
		// The object must be active before PlayAnimation, since coroutines cannot start on an
		// inactive object.
		gameObject.SetActive( true );
		Invoke( "OpenButton", 0.2f );
		PlayAnimation();
	}

	public void CloseMenu()
	{
		gameObject.SetActive( false );
		// Hiding the button here means the next opening shows it only after the 0.2 s delay.
		tapToContinue.SetActive( false );
	}

	private void OpenButton()
	{
		tapToContinue.SetActive( true );
	}

	//--------

	public void SetRanking( int ranking )
	{
		ranking_UILabel.text = ranking.ToString();
	}

	/// <summary>
	/// Decides the "new" badge; it must be called before OpenMenu, which reads isNewScore.
	/// </summary>
	public void SetScore( int newScore, int oldScore )
	{
		if ( newScore > oldScore ) 
		{
			isNewScore = true;
			newScoreUI.SetActive(true);
		}
		else 
		{
			isNewScore = false;
			newScoreUI.SetActive(false);
		}
		score_UILabel.text = newScore.ToString();
	}

	//--------

	public void SetRewards( int scoreRewards, int killRewards, int killComboRewards, int hitsComboRewards )
	{
		this.scoreRewards = scoreRewards;
		this.killRewards = killRewards;
		this.killComboRewards = killComboRewards;
		this.hitsComboRewards = hitsComboRewards;

		// getMoney is the sum shown by the money counter and handed to MoneyUI. Call this before
		// OpenMenu, which starts the counters with these values.
		getMoney = scoreRewards + killRewards + killComboRewards + hitsComboRewards;
	}
	
	private void PlayAnimation()
	{
		StartCoroutine( PlayTweenComboAnimation( score_tweenCombo, 0 ) );
		if ( isNewScore ) 
		{
			StartCoroutine( PlayTweenComboAnimation( new_tweenCombo, 0.25f ) );
		}

		StartCoroutine( PlayAddCountAnimation( scoreRewards_UILabel, scoreRewards, 1f, 0.5f, false ) );
		StartCoroutine( PlayAddCountAnimation( killRewards_UILabel, killRewards, 1f, 0.75f, false ) );
		StartCoroutine( PlayAddCountAnimation( killComboRewards_UILabel, killComboRewards, 1f, 1f, false ) );
		StartCoroutine( PlayAddCountAnimation( hitsComboRewards_UILabel, hitsComboRewards, 1f, 1.25f, false ) );
		StartCoroutine( PlayAddCountAnimation( money_UILabel, getMoney, 2.25f, 0.5f, true ) );

		Invoke( "PlayGetMoneyUI", 2.75f );
	}

	private IEnumerator PlayTweenComboAnimation( TweenCombo tweenCombo, float delay )
	{
		// Hiding the object first restarts the tween from a clean state after the delay.
		tweenCombo.gameObject.SetActive( false );
		yield return new WaitForSeconds( delay );
		tweenCombo.gameObject.SetActive( true );
		tweenCombo.PlayForward();
	}

	private IEnumerator PlayAddCountAnimation( UILabel uiLabel, int getCount, float duration, float delay, bool playSound )
	{
		uiLabel.text = "0";
		yield return new WaitForSeconds( delay );
		
		float nowCount = 0;
		// This is the rate that reaches getCount in duration; 300 over 1 s adds about 300 per
		// second.
		float speed = getCount/duration;
		int oldNum = (int)nowCount;
		while ( nowCount < getCount ) 
		{
			nowCount += Time.deltaTime*speed;
			// Clamping makes the final frame land exactly on getCount.
			if ( nowCount > getCount ) 
			{
				nowCount = getCount;
			}
			
			// The label and tick sound change only when the whole number changes. With getCount 0
			// the loop never runs and the label stays at 0.
			if ( oldNum != Mathf.FloorToInt(nowCount) ) 
			{
				if ( playSound ) 
				{
					AudioSource.PlayClipAtPoint( di_AudioClip, Vector3.zero, 0.25f );
				}
				
				oldNum = Mathf.FloorToInt( nowCount );
				uiLabel.text = oldNum.ToString();
			}
			
			yield return null;
		}
	}

	private void PlayGetMoneyUI()
	{
		moneyUI.SetMoneyUI_Animation( getMoney );
	}
}
