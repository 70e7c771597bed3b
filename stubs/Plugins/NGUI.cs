// Stand-in for the NGUI UI library's widgets: UIRect, UIWidget, UILabel, UISprite, UIPanel, UISlider,
// UIButton and UITextList keep their state; UILocalize sets its label from Localization when enabled.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    [SerializeField] protected float mAlpha = 1f;
    public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    public int width = 100;
    public int height = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    public Color effectColor = Color.black;
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
    [SerializeField] float mFillAmount = 1f;
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UIPanel : UIRect
{
    public Vector2 clipOffset;
}

public class UISlider : MonoBehaviour
{
    [SerializeField] float mValue = 1f;
    /// <summary>
    /// Setting the value only stores it, clamped to 0..1, and no change handlers run, whereas
    /// NGUI's slider calls its onChange list when the value changes.
    /// </summary>
    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public string disabledSprite;
}

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    readonly List<string> lines = new List<string>();

    /// <summary>
    /// Every added line is kept and the label shows all of them, with no history cap or scrolling
    /// as NGUI's list has.
    /// </summary>
    public void Add(string text)
    {
        lines.Add(text);
        if (textLabel != null) textLabel.text = string.Join("\n", lines);
    }
}

public class UILocalize : MonoBehaviour
{
    public string key;

    public string value
    {
        set
        {
            // Only a UILabel on the same object takes the text here, while NGUI's version also
            // sets a sprite's name.
            UILabel label = GetComponent<UILabel>();
            if (label != null) label.text = value;
        }
    }

    void OnEnable() { OnLocalize(); }

    internal void OnLocalize()
    {
        if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
    }
}

/// <summary>The localisation table Resources/Localization.txt: a CSV of KEY, then one column per language.</summary>
public static class Localization
{
    static string[] languages;
    static readonly Dictionary<string, string[]> table = new Dictionary<string, string[]>();
    static string current;

    public static string language
    {
        get
        {
            if (string.IsNullOrEmpty(current)) current = PlayerPrefs.GetString("Language", "English");
            return current;
        }
        set
        {
            current = value;
            PlayerPrefs.SetString("Language", value);
            foreach (UILocalize l in UnityEngine.Object.FindObjectsOfType<UILocalize>()) l.OnLocalize();
        }
    }

    public static string Get(string key)
    {
        Load();
        int column = Array.IndexOf(languages, language);
        if (column >= 0 && table.TryGetValue(key, out string[] row) && column < row.Length) return row[column];
        return key;
    }

    static void Load()
    {
        if (languages != null) return;
        languages = new string[0];
        TextAsset asset = Resources.Load("Localization") as TextAsset;
        if (asset == null) return;
        bool header = true;
        // The text is split at line breaks before cells are parsed, so a quoted cell cannot span
        // lines here as it can in NGUI's reader.
        foreach (string line in asset.text.Split('\n'))
        {
            if (line.Trim().Length == 0) continue;
            List<string> cells = ParseCsvLine(line.TrimEnd('\r'));
            if (header) { languages = cells.GetRange(1, cells.Count - 1).ToArray(); header = false; continue; }
            table[cells[0]] = cells.GetRange(1, cells.Count - 1).ToArray();
        }
    }

    static List<string> ParseCsvLine(string line)
    {
        List<string> cells = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
                else if (c == '"') quoted = false;
                else cell.Append(c);
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(c);
        }
        cells.Add(cell.ToString());
        return cells;
    }
}
