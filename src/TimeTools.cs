using UnityEngine;
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;

// DateTime.UsUniversalTime = Utc 時間

public class TimeTools
{
    public static DateTime NowDateTime_Utc()
    {
        return DateTime.UtcNow;
    }

    public static DateTime NowDateTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// 時間格式請使用這個 "2013/9/17  pm 4:52:08"
    /// </summary>
    /// <param name="stringDateTime"></param>
    /// <returns></returns>
    public static DateTime StringToDateTime(string stringDateTime)
    {
        // If parsing fails, DateTime.MinValue is returned with no error raised.
        DateTime newDateTime;
        DateTime.TryParse(stringDateTime, out newDateTime);
        return newDateTime;
    }


    /// <summary>
    /// 此方法會取得 兩個時間點之間有幾秒鐘差異 如果使用這個函數前 targetDateTime 一定比 theLastDateTime 還大 否則回傳會是負值
    /// </summary>
    /// <param name="targetDateTime">比較 秒數差異的時間</param>
    /// <param name="theLastDateTime">欲計算瞎毅度的時間</param>
    /// <returns></returns>
    public static int GetTheLastDateTimeToTargetDateTimePassedSecond(DateTime targetDateTime, DateTime theLastDateTime)
    {
        // Truncates toward zero and is negative when theLastDateTime is later; a span of 1.9 s
        // gives 1.
        return (int)(targetDateTime - theLastDateTime).TotalSeconds;
    }

    



    /// <summary>
    /// 此方法透過網站http://time.nist.gov/網頁得出時間資訊，網路必須要通才有辦法使用。
    /// 不用傳入任何assign。
    /// 使用後，回傳一個DateTime資訊，這個DateTime就是隨著目前的City或者Country，是同一定時的。
    /// 用這個方式認證 就算把系統時間換掉 認證出的時間還是會是當地國家時間 打破Double Serv 
    /// 也就是說玩家就算把自己系統時間換成 2014/1/1 協認證出得時間還是當地時間 2013/11/04
    /// </summary>
    /// <returns>DateTime</returns>
    public static DateTime GetNistTime()
    {
        // Blocks the caller until the request completes. A network failure throws out of
        // GetResponse, and a non-OK status returns DateTime.MinValue.
        DateTime dateTime = DateTime.MinValue;
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
        request.Method = "GET";
        request.Accept = "text/html, application/xhtml+xml, */*";
        request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
        using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
        {
            if (response.StatusCode == HttpStatusCode.OK)
            {
                using (StreamReader stream = new StreamReader(response.GetResponseStream()))
                {
                    string html = stream.ReadToEnd();//<timestamp time=\"1395772696469995\" delay=\"1395772696469995\"/>";
                    string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
                    // The time attribute is in microseconds since the Unix epoch, so dividing by 1000
                    // gives milliseconds.
                    double milliseconds = Convert.ToInt64(time) / 1000.0;
                    // Taken as UTC from the epoch, then converted to the device's local zone.
                    dateTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
                }
            }
        }

        return dateTime;
    }

    /// <summary>
    /// 此方法 傳遞入一個代表最後的一天是什麼時間...重置是每周是星期一 那DayOfWeek 就請丟進去 System.DayOfWeek.Monday
    /// 另外，dateTime值最好的資訊分別為年月星期小時，傳入後會回傳指定星期幾的最後一天
    /// </summary>
    /// <param name="dateTime"></param>
    /// <param name="lastDayOfWeek"></param>
    /// <returns></returns>
    public static DateTime GetLastDay(string dateTime, DayOfWeek lastDayOfWeek)
    {
        return GetLastDay(StringToDateTime(dateTime), lastDayOfWeek);
    }

    /// <summary>
    /// 此方法 傳遞入一個代表最後的一天是什麼時間...重置是每周是星期一 那DayOfWeek 就請丟進去 System.DayOfWeek.Monday
    /// 另外，dateTime值最好的資訊分別為年月星期小時，傳入後會回傳指定星期幾的最後一天
    /// </summary>
    /// <param name="dateTime"></param>
    /// <param name="lastDayOfWeek"></param>
    /// <returns></returns>
    public static DateTime GetLastDay(DateTime dateTime, DayOfWeek lastDayOfWeek)
    {
        // Steps back to the most recent matching weekday, counting the current day itself. For
        // example, a Wednesday with Monday requested goes back two days.
        if (dateTime.DayOfWeek != lastDayOfWeek)
        {
            while (dateTime.DayOfWeek != lastDayOfWeek)
            {
                dateTime = dateTime.AddDays(-1);
            }
        }
        // Round-tripping through the short date string drops the time of day. It relies on
        // TryParse reading the local format back.
        dateTime = StringToDateTime(dateTime.ToShortDateString());
        return dateTime;
    }
}
