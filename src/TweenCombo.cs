/*
 * Restarts whichever of the alpha, scale and position tweens are assigned, resetting each one to
 * its start before playing it forward so they run together from the beginning.
 */
using UnityEngine;

public class TweenCombo : MonoBehaviour {

    public TweenAlpha tweenAlpha;
    public TweenScale tweenScale;
    public TweenPosition tweenPosition;

	public void PlayForward () {

        if (tweenAlpha)
        {
            tweenAlpha.ResetToBeginning();
            tweenAlpha.PlayForward();
        }
        if (tweenScale)
        {
            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();
        }
        if (tweenPosition)
        {
            tweenPosition.ResetToBeginning();
            tweenPosition.PlayForward();
        }

        

	}
}
