/*
 * A marker widget taken from GamePool.flagUIPool. It draws its icon from the flag type's name and
 * tints its arrow by category. It shows and hides by toggling its own object, plays a scale pulse
 * with a sound, and goes back to the pool on Recycle.
 */
using UnityEngine;

public class FlagUI : MonoBehaviour
{
    [SerializeField]
    private UISprite uiSprite;
    [SerializeField]
    private UISprite arrow_uiSprite;

    [SerializeField]
    private FlagType realFlagType;
    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Initialize(FlagType flagType, bool isHideRealFlag)
    {
        realFlagType = flagType;

        isHideRealFlag = false;

        if (isHideRealFlag)
        {
            ShowUnknownFlag();
        }
        else
        {
            ShowRealFlag();
        }

        // Item and gift points tint the arrow one colour, and button, airborne assault and
        // anti-aircraft points another. Every other type leaves the arrow's colour as it was.
        switch (flagType)
        {
            case FlagType.Random:
                break;
            case FlagType.ItemPoint:
                SetItemColor();
                break;
            case FlagType.ButtonPoint:
                SetPlaneColor();
                break;
            case FlagType.AirborneAssaultPoint:
                SetPlaneColor();
                break;
            case FlagType.AntiAircraftGunIntrusionPoint:
                SetPlaneColor();
                break;
            case FlagType.GiftBoxDeliverPoint:
                SetItemColor();
                break;
            case FlagType.SafePoint:
                break;
            default:
                break;
        }

        // The icon sits at 270 local z; FixTextureAngle later zeroes its world rotation so it
        // stays upright while the parent rotates.
        uiSprite.transform.localEulerAngles = new Vector3(0, 0, 270);
    }

    #region 显示效果

    // 皇冠
    public void ShowCrownFlag()
    {
        uiSprite.spriteName = "Crown_UI";
    }

    public void ShowUnknownFlag()
    {
        uiSprite.spriteName = "Question_circle_blue";
        SetUnknownPointColor();
    }

    public void ShowRealFlag()
    {
        // The icon name is derived from the enum name, e.g. Crown gives Crown_UI.
        uiSprite.spriteName = FlagTypeNameToUIName(realFlagType.ToString());
        SetDefaultColor();
    }

    [SerializeField]
    private TweenScale flagUI_TweenScale;
    [SerializeField]
    private AudioClip showSound;

    public void ShowEffect()
    {
        // Rewinding first makes the pulse replay from the start each time.
        flagUI_TweenScale.ResetToBeginning();
        flagUI_TweenScale.Play();
        AudioManager.PlayAudioClip_OneShot(showSound, Vector3.zero, 1, 1, 1);
    }

    #endregion

    #region 一些基本颜色
    private void SetSafePointColor()
    {
        uiSprite.color = new Color(0, 1, 0);
    }

    private void SetUnknownPointColor()
    {
        uiSprite.color = new Color(1, 1, 1);
    }

    private void SetItemColor()
    {
        arrow_uiSprite.color = new Color(0.447f, 1f, 0.8745f);
    }

    private void SetPlaneColor()
    {
        arrow_uiSprite.color = new Color(1f, 0.447f, 0.4392f);
    }
    private void SetDefaultColor()
    {
        uiSprite.color = new Color(1f, 1f, 1f);
    }

    public void FixTextureAngle()
    {
        uiSprite.transform.eulerAngles = new Vector3(0, 0, 0);
    }
    #endregion

    public void Recycle()
    {
        GamePool.flagUIPool.Recycle(gameObject);
    }

    #region 获取flagUI名称
    public string FlagTypeNameToUIName(string name)
    {
        // SafePoint and UnknownPoint have fixed sprite names; every other name gets _UI appended.
        switch (name)
        {
            case "SafePoint":
                return "Arrow";
            case "UnknownPoint":
                return "Question_circle_blue";
            default:
                return name + "_UI";
        }
    }
    #endregion
}
