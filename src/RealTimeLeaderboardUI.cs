/*
 * One leaderboard row: it sets the name, score and plane sprite, slides its node along x, and
 * swaps between blue and purple backgrounds for the highlighted and normal states.
 */
using UnityEngine;

public class RealTimeLeaderboardUI : MonoBehaviour
{
	[SerializeField]
	private UILabel name_uiLabel;
	[SerializeField]
	private UILabel score_uiLabel;
	[SerializeField]
	private UISprite bg_UISprite;
	[SerializeField]
	private UISprite plane_UISprite;
	
	[SerializeField]
	private Transform node;
	
	private bool isHighlight; //是否突顯
	
	//---

	public void SetLocalPositionX( float x )
	{
		node.localPosition = new Vector3( x, 0f, 0f );
	}
	
	public void SetUI( string name, int score, int usingPlaneIndex )
	{
		name_uiLabel.text = name.ToString();
		score_uiLabel.text = score.ToString();
		plane_UISprite.spriteName = GetPlaneSpriteName( usingPlaneIndex );
	}
	
	public void Reset()
	{
		Normal();
		name_uiLabel.text = "---";
		score_uiLabel.text = "0";
	}
	
	public void Highlight()
	{
		// The sprite changes only when the state flips. A new row counts as normal, so its first
		// Normal call changes nothing.
		if ( !isHighlight ) 
		{
			isHighlight = true;
			bg_UISprite.spriteName = "LeaderboardBar_Blue";
		}
	}
	
	public void Normal()
	{
		if ( isHighlight ) 
		{
			isHighlight = false;
			bg_UISprite.spriteName = "LeaderboardBar_Purple";
		}
	}

	private string GetPlaneSpriteName( int usingPlaneIndex )
	{
		// Indexes 0–6 map to seven plane sprites; any other value falls back to the first.
		switch ( usingPlaneIndex ) 
		{
		case 0:
			return "Plane01_Transparent_UI";
		case 1:
			return "Plane02_Transparent_UI";
		case 2:
			return "Plane03_Transparent_UI";
		case 3:
			return "Plane04_Transparent_UI";
		case 4:
			return "Plane05_Transparent_UI";
		case 5:
			return "Plane06_Transparent_UI";
		case 6:
			return "Plane07_Transparent_UI";
		default:
			return "Plane01_Transparent_UI";
		}
	}
}
