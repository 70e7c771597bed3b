/*
 * Drives a sprite button's look: an optional timed swap between two sprite names, a child sprite
 * that shifts up or down on press and release, and an On/Off mode that swaps textures. Awake
 * caches the sprite and the child's starting local position, and every later move adds an offset
 * to that cached position, so the offsets never build up. Press stops the swap, moves the child to
 * its press offset and shows the press sprite. Release restarts the swap when that effect is
 * chosen and moves the child to its release offset. Hover and drag events reuse Press and Release.
 */
using UnityEngine;

public class UIButtonEffect : MonoBehaviour {
    /// <summary>
    /// None leaves the sprite still; Alternates flips it between the normal and highlight names on
    /// a timer.
    /// </summary>
    enum ButtonEffect {
        None,
        Alternates
    }

    /// <summary>
    /// When set, Awake starts the chosen effect at once instead of waiting for the first Release.
    /// </summary>
    [SerializeField]
    bool playAtStart;
    [SerializeField]
    ButtonEffect buttonEffect;

    UISprite uiSprite;
    /// <summary>
    /// Phase of the alternation: at 0 the next tick shows the normal sprite, at 1 it shows the
    /// highlight sprite.
    /// </summary>
    int index;

    public string spriteName_normal;
    public string spriteName_highlight;
    public string spriteName_press;
    /// <summary>
    /// Seconds before the first swap, and between each later swap.
    /// </summary>
    public float duration;

    //位置下移
    [SerializeField]
    Transform uiSprite_OnTheButton;
    /// <summary>
    /// pressY and releaseY are added to the child's cached original y. They are not added to its
    /// current position.
    /// </summary>
    [SerializeField]
    float pressY;
    [SerializeField]
    float releaseY;

    //ON OFF 切換的子圖片
    [SerializeField]
    string uiSprite_On_TextureName;
    [SerializeField]
    string uiSprite_Off_TextureName;
    [SerializeField]
    string uiSprite_OnTheButton_On_TextureName;
    [SerializeField]
    string uiSprite_OnTheButton_Off_TextureName;

    Vector3 uiSprite_OnTheButton_originLocalPosition;

    /// <summary>
    /// Lets the public setters call Awake themselves, so they work even before Unity has run Awake.
    /// The body still runs only once.
    /// </summary>
    bool wasInitialize;

    void Awake() {
        if(!wasInitialize) {
            wasInitialize = true;

            uiSprite = GetComponent<UISprite>();

            if(playAtStart) {
                switch(buttonEffect) {
                    case ButtonEffect.Alternates:
                        StartAlternates();
                        break;
                }
            }

            // uiSprite_OnTheButton is read here with no check, so it must be assigned in the
            // inspector.
            uiSprite_OnTheButton_originLocalPosition = uiSprite_OnTheButton.localPosition;
        }
    }

    /// <summary>
    /// Points the normal, highlight and press names at the same On texture, so a later alternation
    /// or press shows no change on the main sprite. The child sits at its release offset with its
    /// On texture.
    /// </summary>
    public void SetButtonState_On() {
        Awake();

        //主體的顯示
        spriteName_normal = uiSprite_On_TextureName;
        spriteName_highlight = uiSprite_On_TextureName;
        spriteName_press = uiSprite_On_TextureName;
        uiSprite.spriteName = spriteName_normal;
        GetComponent<UIButton>().disabledSprite = spriteName_normal;
        GetComponent<UIButton>().normalSprite = spriteName_normal;

        //ON的顯示
        uiSprite_OnTheButton.localPosition = new Vector3(
            uiSprite_OnTheButton_originLocalPosition.x
            , uiSprite_OnTheButton_originLocalPosition.y + releaseY
            , uiSprite_OnTheButton_originLocalPosition.z
            );
        uiSprite_OnTheButton.GetComponent<UISprite>().spriteName = uiSprite_OnTheButton_On_TextureName;
    }

    /// <summary>
    /// Works like the On state with the Off textures, except the child returns to its exact
    /// original position instead of the release offset. A later Release still moves it to the
    /// release offset.
    /// </summary>
    public void SetButtonState_Off() {
        Awake();

        //主體的顯示
        spriteName_normal = uiSprite_Off_TextureName;
        spriteName_highlight = uiSprite_Off_TextureName;
        spriteName_press = uiSprite_Off_TextureName;
        uiSprite.spriteName = spriteName_normal;
        GetComponent<UIButton>().disabledSprite = spriteName_normal;
        GetComponent<UIButton>().normalSprite = spriteName_normal;

        //OFF的顯示
        uiSprite_OnTheButton.localPosition = new Vector3(
            uiSprite_OnTheButton_originLocalPosition.x
            , uiSprite_OnTheButton_originLocalPosition.y
            , uiSprite_OnTheButton_originLocalPosition.z
            );
        uiSprite_OnTheButton.GetComponent<UISprite>().spriteName = uiSprite_OnTheButton_Off_TextureName;
    }

    void PlayEffect() {
        switch(buttonEffect) {
            case ButtonEffect.Alternates:
                StartAlternates();
                break;
        }
    }

    void StopEffect() {
        switch(buttonEffect) {
            case ButtonEffect.Alternates:
                StopAlternates();
                break;
        }
    }

    void StartAlternates() {
        // Cancelling first stops repeated starts from stacking several repeating calls, which
        // would flip the sprite more than once per period.
        CancelInvoke("Alternates");
        // With duration 0.5, the first swap comes 0.5 s after the call and then one comes every
        // 0.5 s.
        InvokeRepeating("Alternates", duration, duration);
    }

    void Alternates() {
        if(index == 0) {
            uiSprite.spriteName = spriteName_normal;
            index = 1;
        } else {
            uiSprite.spriteName = spriteName_highlight;
            index = 0;
        }
    }

    void StopAlternates() {
        CancelInvoke("Alternates");
    }

    /// <summary>
    /// Stops the alternation first, so a pending tick cannot overwrite the press sprite.
    /// </summary>
    public void Press() {
        StopEffect();

        uiSprite_OnTheButton.localPosition = new Vector3(
            uiSprite_OnTheButton_originLocalPosition.x
            , uiSprite_OnTheButton_originLocalPosition.y + pressY
            , uiSprite_OnTheButton_originLocalPosition.z
            );
        uiSprite.spriteName = spriteName_press;
    }
    /// <summary>
    /// The main sprite is not reset here. With Alternates chosen, the restarted swap changes it
    /// after duration seconds; with None it keeps the press sprite.
    /// </summary>
    public void Release() {
        PlayEffect();

        uiSprite_OnTheButton.localPosition = new Vector3(
            uiSprite_OnTheButton_originLocalPosition.x
            , uiSprite_OnTheButton_originLocalPosition.y + releaseY
            , uiSprite_OnTheButton_originLocalPosition.z
            );
    }

    public void HoverOver() {
        Press();
    }
    public void HoverOut() {
        Release();
    }

    public void DragOver() {
        Press();
    }
    public void DragOut() {
        Release();
    }
}
