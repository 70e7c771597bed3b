/*
 * Points a screen-edge marker at a world object that is in range but off camera. Initialize gets a
 * pooled FlagUI through FlagUIManager, the NGUI, main and game cameras, and the GameCamera-tagged
 * transform used for distance, and starts hidden. Update does nothing until Initialize sets
 * active. Each frame it checks distance and whether the object projects inside the screen, and
 * shows the marker only when the object is in range and off screen. A shown marker turns toward
 * the object and sits on the screen border at that angle, and RecycleFlagUI returns it to the pool
 * and stops updates.
 */
using UnityEngine;

/// <summary>
/// Heart is 0 and the default; Plane01 to Plane07 are 1 to 7, Crown is 8, and Random to UnknownPoint
/// are 9 to 48.
/// </summary>
public enum FlagType
{
    Heart,
    Plane01,
    Plane02,
    Plane03,
    Plane04,
    Plane05,
    Plane06,
    Plane07,
    Crown,
    Random,
    ItemPoint,
    ButtonPoint,
    AirborneAssaultPoint,
    AntiAircraftGunIntrusionPoint,
    CarpetBombingPositioningPoint,
    FunnelBombsTurntablePoint,
    GiftBoxDeliverPoint,
    SafePoint,
    AirMonster,
    AmmoContainer,
    BossPlaneBomber,
    BossPlaneDrone,
    BossPlaneFormation,
    BossWarship,
    BumblebeeMissileLauncher,
    DangerZone,
    Formation,
    FreezeGun,
    HealingContainer,
    Known,
    LuckyStar,
    MissileLaunchVehicles,
    PlaneAgile,
    PlaneArmored,
    PlaneBomber,
    PlaneDrone,
    PlaneFormation,
    PlanePrimary,
    PlaneSoarer,
    PlaneTanker,
    Sector,
    ShanMissileLauncher,
    ShellContainer,
    Shield,
    ShieldContainer,
    SuperMissile,
    SWaterShark,
    Warship,
    UnknownPoint,
}

public class Flag : MonoBehaviour
{
    const int hide = 0;
    const int show = 1;
    /// <summary>
    /// Holds hide or show for this frame; oldState keeps the last applied value so Show or Hide is
    /// called only on a change.
    /// </summary>
    private int state;
    private int oldState;
    /// <summary>
    /// Screen size is captured once in Initialize, and CheckVisible tests against it.
    /// </summary>
    private Rect screenRect;

    [SerializeField]
    private FlagType flagType;
    [SerializeField]
    private Transform target;

    public FlagUI flagUI;

    private Transform flagUITransform;

    private Transform myTransform;
    private float nowAngle;

    private Camera nguiCamera;
    private Camera mainCam;
    private Camera gameCamera;                                                                 //游戏场景相机

    private bool needFixTextureAngle;
    private bool visible;                                                                  //可见
    private bool active;
    /// <summary>
    /// oldOutRange keeps last frame's value, so coming into range while off screen can trigger the
    /// show effect.
    /// </summary>
    private bool outRange;
    private bool oldOutRange;
    /// <summary>
    /// Set the first time the object appears on screen, which is when the marker switches to the
    /// real flag icon.
    /// </summary>
    private bool discovered;


    public void Initialize(FlagType flagType, bool needFixTextureAngle,  bool isHideRealFlag)
    {
        this.flagType = flagType;
        this.needFixTextureAngle = needFixTextureAngle;

        active = true;

        nguiCamera = GameObject.FindWithTag("NGUICamera").GetComponent<Camera>();

        flagUI = GameObject.FindWithTag("FlagUIManager").GetComponent<FlagUIManager>().InstantiateFlagUI(flagType, isHideRealFlag);

        flagUITransform = flagUI.transform;

        mainCam = Camera.main;

        target = GameObject.FindWithTag("GameCamera").transform;

        myTransform = transform;

        // The marker starts hidden and out of range, so the first in-range, off-screen frame calls
        // both ShowEffect and Show.
        flagUITransform.gameObject.SetActive(false);
        outRange = true;
        oldOutRange = true;
        state = hide;
        oldState = state;

        discovered = false;
        visible = false;

        gameCamera = Camera.main;

        screenRect = new Rect(0, 0, Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {
        // Order matters: distance and visibility feed CheckState, and the border placement uses
        // the angle LookAtTarget has just computed.
        if (active)
        {
            CheckDistance();
            CheckVisible();                                                                                                //判断是否在屏幕外

            CheckState();                                                                                                   //更新状态 显示或隐藏

            if ((!visible) && state == show)
            {
                LookAtTarget();                                                                                            //看向玩家
                MoveAlongBorder(nowAngle);                                                                              //沿着UI移动

                if (needFixTextureAngle)
                {
                    FixTextureAngle();
                }
            }
        }
    }

    private void CheckVisible()
    {
        Vector3 pos = mainCam.WorldToScreenPoint(myTransform.position);

        // Rect.Contains with a Vector3 tests only x and y, so the projected point's depth plays no
        // part.
        if (!screenRect.Contains(pos))
        {
            visible = false;
        }
        else
        {
            visible = true;

            if (!discovered)
            {
                discovered = true;
                flagUI.ShowRealFlag();
            }
        }
    }

    private void CheckDistance()
    {
        // With no target the previous outRange value stays, and it starts as true.
        if (target)
        {
            if ((target.position - myTransform.position).sqrMagnitude > 490000f) //700f
            {
                outRange = true;
            }
            else
            {
                outRange = false;
            }
        }
    }

    private void CheckState()
    {
        // On screen or beyond range the marker hides; once the game state is End it is forced
        // hidden.
        if (GameManager.gameState != GameState.End)
        {
            if (outRange)
            {
                state = hide;
            }
            else if (visible)
            {
                state = hide;
            }
            else
            {
                state = show;

                // oldOutRange true here means this is the first frame back in range, so the pulse
                // and sound play once per entry.
                if (oldOutRange == true)
                {
                    flagUI.ShowEffect();
                }
            }

            oldOutRange = outRange;

            if (oldState != state)
            {
                oldState = state;

                if (oldState == show)
                {
                    flagUI.Show();
                }
                else if (oldState == hide)
                {
                    flagUI.Hide();
                }
            }
        }
        else
        {
            state = hide;

            if (oldState != state)
            {
                oldState = state;
                flagUI.Hide();
            }
        }
    }

    private void FixTextureAngle()
    {
        flagUI.FixTextureAngle();
    }

    private void LookAtTarget()
    {
        Vector3 firstPoint = WorldToUI(myTransform.position);
        // The UI Root and its camera sit 1000 above the world's origin, so subtracting it gives the
        // object's offset from the screen centre; the angle from up then drives rotation and border placement.
        Vector3 secondPoint = firstPoint - (new Vector3(0, 1000, 0));

        Vector3 lineVector1 = Vector3.up;

        // Returns a value in (0, 360], counted counterclockwise from up. An object left of centre
        // gives 0 to 180 (90 straight left), straight down gives 180 and straight up gives 360.
        nowAngle = SignedAngleBetween(lineVector1, secondPoint, Vector3.forward);               // [360 Signed Angle 0]

        flagUITransform.eulerAngles = new Vector3(0, 0, nowAngle);
    }

    private void MoveAlongBorder(float nowAngle)
    {
        // half_rot1 is the angle from up to a top corner and half_rot2 the angle from the side
        // axis to a corner; on 1920 by 1080 they are about 60.6 and 29.4 degrees. The eight
        // sectors run counterclockwise: top edge left half, left edge upper and lower, bottom edge
        // left and right, right edge lower and upper, then top edge right half.
        float rot1 = Vector2.Angle(new Vector2(Screen.width, Screen.height), new Vector2(-Screen.width, Screen.height));
        float rot2 = Vector2.Angle(new Vector2(Screen.width, Screen.height), new Vector2(Screen.width, -Screen.height));
        float half_rot1 = rot1 * 0.5f;
        float half_rot2 = rot2 * 0.5f;
        float edgeOffset = 0;

        Vector3 borderPoint = Vector3.zero;

        if (nowAngle >= 0 && nowAngle < half_rot1)
        {
            // Offset from the top centre along the top edge. At 30 degrees on 1920 by 1080 it is
            // 540 * tan 30 ≈ 311.8, giving x ≈ 648.2 and y = 1080.
            edgeOffset = Screen.height * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (nowAngle));
            borderPoint = new Vector3(Screen.width * 0.5f - edgeOffset, Screen.height, 0);
        }
        else if (nowAngle > half_rot1 && nowAngle < 90)
        {
            edgeOffset = Screen.width * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (90 - (nowAngle)));
            borderPoint = new Vector3(0, Screen.height * 0.5f + (edgeOffset), 0);
        }
        else if (nowAngle > 90 && nowAngle < 90 + half_rot2)
        {
            edgeOffset = Screen.width * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (nowAngle - 90));
            borderPoint = new Vector3(0, Screen.height * 0.5f - (edgeOffset), 0);
        }
        else if (nowAngle > 90 + half_rot2 && nowAngle < 180)
        {
            edgeOffset = Screen.height * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (180 - (nowAngle)));
            borderPoint = new Vector3(Screen.width * 0.5f - edgeOffset, 0, 0);
        }
        else if (nowAngle > 180 && nowAngle < 180 + half_rot1)
        {
            edgeOffset = Screen.height * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (nowAngle - 180));
            borderPoint = new Vector3(Screen.width * 0.5f + edgeOffset, 0, 0);
        }
        else if (nowAngle > 180 + half_rot1 && nowAngle < 270)
        {
            edgeOffset = Screen.width * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (Mathf.Abs(nowAngle - 270)));
            borderPoint = new Vector3(Screen.width, Screen.height * 0.5f - (edgeOffset), 0);
        }
        else if (nowAngle > 270 && nowAngle < 270 + half_rot2)
        {
            edgeOffset = Screen.width * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (Mathf.Abs(nowAngle - 270)));
            borderPoint = new Vector3(Screen.width, Screen.height * 0.5f + (edgeOffset), 0);
        }
        else if (nowAngle > 270 + half_rot2 && nowAngle < 360)
        {
            edgeOffset = Screen.height * 0.5f * Mathf.Tan((Mathf.Deg2Rad) * (360 - (nowAngle)));
            borderPoint = new Vector3(Screen.width * 0.5f + edgeOffset, Screen.height, 0);
        }

        // borderPoint is in screen pixels, and the NGUI camera turns it into the marker's world
        // position.
        flagUITransform.position = nguiCamera.ScreenToWorldPoint(borderPoint);
    }

    public void RecycleFlagUI()
    {
        // The active check stops the marker being returned to the pool twice and stops Update from
        // touching it afterwards.
        if (active)
        {
            active = false;
            flagUITransform.GetComponent<FlagUI>().Recycle();
        }
    }

    public Vector3 WorldToUI(Vector3 point)
    {
        // Projects through the game camera and back out through the NGUI camera to get the
        // UI-space point, with z flattened to 0.
        Vector3 screenPos = gameCamera.WorldToScreenPoint(point);
        Vector3 worldPos = nguiCamera.ScreenToWorldPoint(screenPos);
        worldPos.z = 0;

        return worldPos;
    }

    #region 一些特殊的计算
    public float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        float angle = Vector3.Angle(a, b);
        // The sign follows which way a turns to reach b around n. Mathf.Sign treats 0 as positive,
        // so results land in (0, 360] and never at 0.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));
        float signed_angle = angle * sign;
        return signed_angle <= 0 ? 360 + signed_angle : signed_angle;
    }
    #endregion

}
