/*
 * Shows the turbo gauge as a UISprite fill, and dims it to half alpha when turbo cannot be used.
 */
using UnityEngine;

public class TurboButton : MonoBehaviour 
{

    [SerializeField]
    private UISprite turbo_UISprite;

    public void SetTurboValue(float turboValue)
    {
        turbo_UISprite.fillAmount = turboValue;
    }

    public void CanUse()
    {
        turbo_UISprite.color = new Color(1, 1, 1, 1f);
    }

    public void CantUse()
    {
        turbo_UISprite.color = new Color(1,1,1,0.5f);
    }

}
