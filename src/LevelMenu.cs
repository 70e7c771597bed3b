/*
 * Shows the end-of-round level screen: the stars gained and whether the player moved up a level.
 * Initialized must run before OpenMenu. It stores the old and new totals, their level sprite names
 * and in-level star counts, and sets the starting state that Play's coroutines then animate. Below
 * 43 stars, progress appears as three star slots; from 43 on, a numeric star count replaces them.
 * Each animation ends by starting the average-player message. The continue button appears after a
 * short delay, or the rate-prompt variant appears instead.
 */
using UnityEngine;
using System.Collections;

public class LevelMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject tapToContinue;
    [SerializeField]
    private GameObject tapToContinue_GoToRateWindow;

    [SerializeField]
    private UILocalize levelName_UILocalize;
    [SerializeField]
    private UISprite level_UISprite;
    [SerializeField]
    private TweenCombo level_TweenCombo;
    [SerializeField]
    private TweenCombo[] star_TweenCombos;
    [SerializeField]
    private GameObject[] star_GreyGOs;

    private int oldStars = 0;
    private int nowStars = 0;

    private string oldLevelName = null;
    private string nowLevelName = null;

    /// <summary>
    /// In-level star counts from StarsSystem. Below 43 they set the number of lit slots; from 43 on
    /// they are the number shown.
    /// </summary>
    private int oldLevelStars = 0;
    private int nowLevelStars = 0;

    [SerializeField]
    private GameObject lessThan43Stars_UI;
    [SerializeField]
    private GameObject moreThan43Stars_UI;
    [SerializeField]
    private TweenCombo moreThanStars_TweenCombo;
    [SerializeField]
    private UILabel starsCount_UILabel;
    [SerializeField]
    private TweenCombo starsCount_TweenCombo;

    [SerializeField]
    private PlayerAverageMessage playerAverageMessage;

    [SerializeField]
    private AudioClip starIn_Sound;
    [SerializeField]
    private AudioClip newLevelIn_Sound;

    public void OpenMenu()
    {
        gameObject.SetActive(true);
        tapToContinue.SetActive(false);
        tapToContinue_GoToRateWindow.SetActive(false);

        // The rate variant appears on every tenth play from ten on while the game is not rated.
        // Play 20 qualifies; plays 25 and 9 do not. It opens after 1 s instead of 0.2 s.
        if (PlayerInformation.PlayCount >= 10 && PlayerInformation.IsRated == false && PlayerInformation.PlayCount % 10 == 0)
        {
            Invoke("OpenButton_GoToRateWindow", 1f);
        }
        else
        {
            Invoke("OpenButton", 0.2f);
        }
        // Relies on the names set by Initialized; before that call both are null, which counts as
        // the same level.
        Play();
    }

    public void CloseMenu()
    {
        gameObject.SetActive(false);
        tapToContinue.SetActive(false);
        tapToContinue_GoToRateWindow.SetActive(false);
    }

    private void OpenButton()
    {
        tapToContinue.SetActive(true);
    }

    private void OpenButton_GoToRateWindow()
    {
        tapToContinue_GoToRateWindow.SetActive(true);
    }

    public void Initialized(int oldStars, int gotStars, int nowStars)
    {
        this.oldStars = oldStars;
        this.nowStars = nowStars;

        // Levels are compared by sprite name: equal names mean no level-up, and Play branches on
        // the same test.
        oldLevelName = StarsSystem.GetLevelSpriteName(this.oldStars);
        nowLevelName = StarsSystem.GetLevelSpriteName(this.nowStars);

        oldLevelStars = StarsSystem.CalculateNowLevelStars(oldStars);
        nowLevelStars = StarsSystem.CalculateNowLevelStars(nowStars);

        levelName_UILocalize.key = nowLevelName;
        // Toggling enabled makes UILocalize apply the newly set key right away.
        levelName_UILocalize.enabled = false;
        levelName_UILocalize.enabled = true;
		

        // The layout follows the old total; when the new total crosses to 43 or more,
        // PlayLevelUpAnimation switches the layout.
        if (oldStars < 43)
        {
            lessThan43Stars_UI.SetActive(true);
            moreThan43Stars_UI.SetActive(false);

            // Same level: show the old level's earned stars so PlaySameLevelAnimation can add only the new
            // ones.
            if (oldLevelName == nowLevelName)
            {	
                // not level up
                for (int i = 0; i < 3; i++)
                {
                    star_GreyGOs[i].SetActive(true);
                }
                for (int i = 0; i < 3; i++)
                {
                    // With one old in-level star, slot 0 is lit and slots 1 and 2 stay hidden for
                    // the animation to fill.
                    if (i < oldLevelStars)
                    {
                        star_TweenCombos[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        star_TweenCombos[i].gameObject.SetActive(false);
                    }
                }
                levelName_UILocalize.gameObject.SetActive(true);
                level_UISprite.spriteName = oldLevelName;
            }
            else
            {
                // level up 
                for (int i = 0; i < 3; i++)
                {
                    star_GreyGOs[i].SetActive(false);
                }
                for (int i = 0; i < 3; i++)
                {
                    star_TweenCombos[i].gameObject.SetActive(false);
                }
                // On a level-up the name and every slot start hidden, so PlayLevelUpAnimation can
                // reveal the new level's icon, name and stars in turn.
                levelName_UILocalize.gameObject.SetActive(false);
                level_UISprite.spriteName = nowLevelName;
            }
        }
        else if (oldStars >= 43)
        {
            lessThan43Stars_UI.SetActive(false);
            moreThan43Stars_UI.SetActive(true);

            // When stars were gained the count is hidden here and revealed by PlaySameLevelAnimation;
            // otherwise the old count stays.
            if (nowStars > oldStars)
            {
                moreThanStars_TweenCombo.gameObject.SetActive(true);
                starsCount_UILabel.gameObject.SetActive(false);
            }
            else
            {
                moreThanStars_TweenCombo.gameObject.SetActive(true);
                starsCount_UILabel.gameObject.SetActive(true);
                // With no gain the count shows the old in-level value at once, and the later
                // animation leaves it alone.
                starsCount_UILabel.text = oldLevelStars.ToString();
            }
        }

        playerAverageMessage.Initialized();
    }

    private void Play()
    {
        if (oldLevelName == nowLevelName)
        {
            StartCoroutine(PlaySameLevelAnimation());
        }
        else
        {
            StartCoroutine(PlayLevelUpAnimation());
        }
    }

    private IEnumerator PlaySameLevelAnimation()
    {
        yield return new WaitForSeconds(0.25f);

        if (nowStars < 43)
        {
            for (int i = 0; i < 3; i++)
            {
                // With old 1 and new 3 in-level stars, slot 0 is already active and skipped; slots
                // 1 and 2 pop in 0.25 s apart, each with a sound.
                if (i < nowLevelStars && star_TweenCombos[i].gameObject.activeSelf == false)
                {
                    star_TweenCombos[i].gameObject.SetActive(true);
                    star_TweenCombos[i].PlayForward();
                    AudioSource.PlayClipAtPoint(starIn_Sound, Vector3.zero);
                    yield return new WaitForSeconds(0.25f);
                }
            }
        }
        else if (nowStars >= 43 && nowStars > oldStars)
        {
            starsCount_UILabel.text = nowLevelStars.ToString();
            starsCount_UILabel.gameObject.SetActive(true);
            starsCount_TweenCombo.PlayForward();
            AudioSource.PlayClipAtPoint(starIn_Sound, Vector3.zero);
        }

        // Starts only after the star reveals finish, because the waits above are part of this
        // coroutine.
        StartCoroutine(playerAverageMessage.Play());
    }

    /// <summary>
    /// Unlike the same-level path there is no opening wait; the level icon tween and its sound
    /// start at once.
    /// </summary>
    private IEnumerator PlayLevelUpAnimation()
    {
        if (nowStars < 43)
        {
            for (int i = 0; i < 3; i++)
            {
                // The grey slot backs come back now, since Initialized hid them for a level-up.
                star_GreyGOs[i].SetActive(true);
            }
            level_TweenCombo.PlayForward();
            AudioSource.PlayClipAtPoint(newLevelIn_Sound, Vector3.zero);
            yield return new WaitForSeconds(0.25f);
            levelName_UILocalize.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.25f);

            for (int i = 0; i < 3; i++)
            {
                // Initialized hid every slot on a level-up, so each slot below the new in-level
                // count animates; a count of 3 animates all three.
                if (i < nowLevelStars && star_TweenCombos[i].gameObject.activeSelf == false)
                {
                    star_TweenCombos[i].gameObject.SetActive(true);
                    star_TweenCombos[i].PlayForward();
                    AudioSource.PlayClipAtPoint(starIn_Sound, Vector3.zero);
                    yield return new WaitForSeconds(0.25f);
                }
            }

            StartCoroutine(playerAverageMessage.Play());
        }
        else if (nowStars >= 43)
        {
            // When the old total was below 43, Initialized showed the slot layout; this swaps to
            // the count layout for the new level.
            lessThan43Stars_UI.SetActive(false);
            moreThan43Stars_UI.SetActive(true);

            starsCount_UILabel.gameObject.SetActive(false);

            level_TweenCombo.PlayForward();
            AudioSource.PlayClipAtPoint(newLevelIn_Sound, Vector3.zero);
            yield return new WaitForSeconds(0.25f);
            levelName_UILocalize.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.25f);

            AudioSource.PlayClipAtPoint(starIn_Sound, Vector3.zero);
            moreThanStars_TweenCombo.gameObject.SetActive(true);
            moreThanStars_TweenCombo.PlayForward();
            starsCount_UILabel.text = nowLevelStars.ToString();
            starsCount_UILabel.gameObject.SetActive(true);
            starsCount_TweenCombo.PlayForward();
            yield return new WaitForSeconds(0.25f);

            StartCoroutine(playerAverageMessage.Play());
        }
    }
}
