/*
 * Shows the four reward amounts and their sum without animation. Call Initialized to fill the
 * labels, then OpenMenu, which reveals the continue button after 0.2 s.
 */
using UnityEngine;

public class RewardsMenu : MonoBehaviour
{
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

	//------
	[SerializeField]
	private GameObject tapToContinue;
	//------

	public void OpenMenu()
	{
		gameObject.SetActive( true );
		Invoke( "OpenButton", 0.2f );
	}
	
	public void CloseMenu()
	{
		gameObject.SetActive( false );
		tapToContinue.SetActive( false );
	}

	private void OpenButton()
	{
		tapToContinue.SetActive( true );
	}

	//--------

	public void Initialized( int scoreRewards, int killRewards, int killComboRewards, int hitsComboRewards )
	{
		// The total is the plain sum of the four rewards; for example, 100 + 50 + 20 + 30 = 200.
		money_UILabel.text = (scoreRewards+killRewards+killComboRewards+hitsComboRewards).ToString();
		scoreRewards_UILabel.text = scoreRewards.ToString();
		killRewards_UILabel.text = killRewards.ToString();
		killComboRewards_UILabel.text = killComboRewards.ToString();
		hitsComboRewards_UILabel.text = hitsComboRewards.ToString();
	}
}
