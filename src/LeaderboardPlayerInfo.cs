/*
 * Fills one leaderboard row with a rank, a count and a background tint. Ranks "1" to "3" show a
 * medal sprite, and any other rank shows as text. The player's own row gets a yellow tint instead
 * of white. Initialize_My also sets the row's caption key, and Clear hides the rank, count and
 * caption so a reused row starts blank.
 */
using UnityEngine;

public class LeaderboardPlayerInfo : MonoBehaviour
{
    [SerializeField]
    private UISprite num_UISprite;
    [SerializeField]
    private UILabel num_UILabel;
    [SerializeField]
    private UILabel count_UILabel;
    [SerializeField]
    private UILabel label_UILabel;
    [SerializeField]
    private UISprite bg;

    /// <summary>
    /// Neither branch hides the other rank element, so a row that once showed a medal keeps showing
    /// it unless Clear ran first.
    /// </summary>
    public void Initialize(string num, string count, bool isMine)
    {
        if (num == "1")
        {
            num_UISprite.spriteName = "GoldMedal";
            num_UISprite.gameObject.SetActive(true);
        }
        else if (num == "2")
        {
            num_UISprite.spriteName = "SilverMedal";
            num_UISprite.gameObject.SetActive(true);
        }
        else if (num == "3")
        {
            num_UISprite.spriteName = "CopperMedal";
            num_UISprite.gameObject.SetActive(true);
        }
        else
        {
            num_UILabel.text = num.ToString();
            num_UILabel.gameObject.SetActive(true);
        }

        count_UILabel.text = count.ToString();
        count_UILabel.gameObject.SetActive(true);
        
        if (isMine)
        {
            // Full red and green with blue near 0.25 give a pale yellow highlight; other rows get
            // plain white.
            bg.color = new Color(1, 1, 0.2488f);
        }
        else
        {
            bg.color = new Color(1, 1, 1);
        }
        bg.gameObject.SetActive(true);
    }

    public void Initialize_My(string num, string count, bool isMine)
    {
        // Default caption, replaced by "Unranked" below when the rank text is "--".
        label_UILabel.GetComponent<UILocalize>().key = "You rank";

        if (num == "1")
        {
            num_UISprite.spriteName = "GoldMedal";
            num_UISprite.gameObject.SetActive(true);
        }
        else if (num == "2")
        {
            num_UISprite.spriteName = "SilverMedal";
            num_UISprite.gameObject.SetActive(true);
        }
        else if (num == "3")
        {
            num_UISprite.spriteName = "CopperMedal";
            num_UISprite.gameObject.SetActive(true);
        }
        else if (num == "--")
        {
            label_UILabel.GetComponent<UILocalize>().key = "Unranked";
            num_UILabel.text = num;
            num_UILabel.gameObject.SetActive(true);
        }
        else
        {
            num_UILabel.text = num;
            num_UILabel.gameObject.SetActive(true);
        }

        // Switching the label's object off and on re-runs its enable handling, so the changed
        // UILocalize key is applied.
        label_UILabel.gameObject.SetActive(false);
        label_UILabel.gameObject.SetActive(true);

        count_UILabel.text = count.ToString();
        count_UILabel.gameObject.SetActive(true);

        if (isMine)
        {
            bg.color = new Color(1, 1, 0.2488f);
        }
        else
        {
            bg.color = new Color(1, 1, 1);
        }
        bg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Leaves the background as it is; both Initialize methods recolor it and activate it.
    /// </summary>
    public void Clear()
    {
        num_UISprite.gameObject.SetActive(false);
        num_UILabel.gameObject.SetActive(false);
        count_UILabel.gameObject.SetActive(false);
        label_UILabel.gameObject.SetActive(false);
    }
}
