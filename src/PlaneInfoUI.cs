using UnityEngine;

/// <summary>
/// A car's figures in the store; the panel slides in while its car is the current page.
/// </summary>
public class PlaneInfoUI : MonoBehaviour
{
	[SerializeField]
	private UILabel hp_UILabel;
	[SerializeField]
	private UILabel maxLevel_UILabel;
	[SerializeField]
	private UILabel stunt_UILabel;
	[SerializeField]
	private TweenPosition playIn_TweenPosition;

	public void SetPlaneInfo(int hp, int maxLevel, string stunt)
	{
		hp_UILabel.text = hp.ToString();
		maxLevel_UILabel.text = maxLevel.ToString();
		stunt_UILabel.text = stunt;
	}

	public void Close()
	{
		CancelInvoke("Close");
		gameObject.SetActive(false);
	}

	public void PlayIn()
	{
		CancelInvoke("Close");
		gameObject.SetActive(true);
		playIn_TweenPosition.ResetToBeginning();
		playIn_TweenPosition.PlayForward();
	}

	/// <summary>
	/// Slides the panel back out and hides it once the tween has run.
	/// </summary>
	public void PlayOut()
	{
		playIn_TweenPosition.PlayReverse();
		Invoke("Close", playIn_TweenPosition.duration);
	}
}
