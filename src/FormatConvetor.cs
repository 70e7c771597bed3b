/*
 * Static helpers that turn seconds into clock strings and integers into comma-grouped text. The
 * currency routine keeps its work in static fields, which each call resets.
 */
using UnityEngine;

public class FormatConvetor : MonoBehaviour
{
    #region 时间格式

    public static string TimeFormatTo_mm_ss_ms(float t)
    {
        // Rounding to two decimals comes before the split, so 59.999 becomes 60.00 and prints
        // 1:00.00. The last two characters are the hundredths, and dropping the last three leaves
        // whole seconds: 125.678 gives 68 and 125, printed 2:05.68.
        var text = t.ToString("f2");

        var hundredthsText = text.Remove(0, text.Length - 2);

        var secondsText = text.Remove(text.Length - 3);

        var sec = int.Parse(secondsText);
        var minutes = sec / 60;
        sec %= 60;

        secondsText = sec.ToString();
        if (secondsText.Length == 1) secondsText = "0" + secondsText;

        return minutes + ":" + secondsText + "." + hundredthsText;
    }

    public static string TimeFormatTo_mm_ss(float t)
    {
        // Same rounding and split without the hundredths, so 125.678 prints 2:05.
        var text = t.ToString("f2");

        var secondsText = text.Remove(text.Length - 3);

        var sec = int.Parse(secondsText);

        var minutes = sec / 60;

        sec %= 60;

        secondsText = sec.ToString();

        if (secondsText.Length == 1) secondsText = "0" + secondsText;

        return minutes + ":" + secondsText;
    }



    /// <summary>
    /// 将秒转化为HH:mm:ss格式
    /// </summary>
    /// <param name="second"></param>
    /// <returns></returns>
    public static string TimeFormatTo_hh_mm_ss(int second)
    {
        // Hours are not padded: 3725 gives 1, 62 % 60 = 2 and 5, printed 1:02:05.
        int h = Mathf.FloorToInt((float)(second) / 60 / 60);
        int m = Mathf.FloorToInt((float)(second) / 60) % 60;
        int s = second % 60;

        string h_s = h.ToString();
        string m_s = m.ToString();
        string s_s = s.ToString();

        if (m_s.Length == 1) m_s = "0" + m_s;
        if (s_s.Length == 1) s_s = "0" + s_s;

        return h_s + ":" + m_s + ":" + s_s;
    }

    #endregion

    #region 货币格式
    private static string str;
    private static string[] digitGroups;
    private static int figureInsertCommaIndex;       //计算货币需要加的数量

    public static string CurrencyFormat(int num)
    {
        figureInsertCommaIndex = 0;
        str = num.ToString();
        // One comma per full group of three digits, minus one when the length is an exact multiple
        // of three: 7 digits give 2, 6 digits give 1.
        var commaCount = Mathf.FloorToInt(str.Length / 3);

        if (str.Length <= 3)
            return str;

        if (str.Length % 3 == 0)
            commaCount--;

        digitGroups = new string[commaCount];

        RecheckStringLength();


        return str;
    }

    private static void RecheckStringLength()
    {
        // Moves the last three digits into digitGroups until at most three remain, then appends
        // the groups in reverse order. 1234567 stores 567 and 234, leaving 1, then builds
        // 1,234,567.
        if (str.Length >= 4)
        {
            digitGroups[figureInsertCommaIndex] = str.Substring(str.Length - 3);
            str = str.Remove(str.Length - 3);
            figureInsertCommaIndex++;
            RecheckStringLength();
        }
        else
        {
            for (int i = 0; i < digitGroups.Length; i++)
            {
                str = str + "," + digitGroups[digitGroups.Length - i - 1];
            }
        }
    }

    /// <summary>
    /// 输入字符或字符串替换要替换的索引位置
    /// </summary>
    /// <param name="res"></param>
    /// <param name="index"></param>
    /// <param name="str"></param>
    /// <returns></returns>
    public static string ReplaceIndex(string res, int index, string str)
    {
        // Replaces the single character at index with str: (abc, 1, XY) gives aXYc.
        return res.Substring(0, index) + str + res.Substring(index + 1);
    }
    #endregion
}
