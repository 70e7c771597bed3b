using UnityEngine;
using System;
using System.Threading;

/// <summary>
/// 每日礼物倒计时
/// </summary>
public class FreeGiftTimer : MonoBehaviour
{
    [SerializeField]
    private GameNetwork gameNetwork;

    private Thread getNetworkTimeThread;

    private bool needGetNewTime;

    /// <summary>
    /// 上一次获取时间的时间
    /// </summary>
    public DateTime lastGotDateTime;

    private float lastGotRealtime;

    public bool getNetworkTimeCompleted;


    private bool startTimeBackwards;

    public bool canGetGift;

    private bool isGettingTime;

    /// <summary>
    /// 剩余时间
    /// </summary>
    public int leftSecond;

    private float lastTickTime;

    private void Start()
    {
        GetNetworkTime();
    }

    private void GetNetworkTime()
    {
        // 成功获取时间时将不会再继续获取
        if (!getNetworkTimeCompleted)
        {
            CancelInvoke("DestroyTimeThread");
            // This only runs while getNetworkTimeCompleted is false, so setting it is a no-op; a
            // pause clears it in Update first, so a received time is fetched again.
            getNetworkTimeCompleted = false;
            startTimeBackwards = false;
            canGetGift = false;
            isGettingTime = true;
            StartCoroutine(gameNetwork.GetNetworkTime(WaittingForNetworkTimeGetBack));

            // Schedules a retry; it stops once a fetch succeeds because of the guard above.
            Invoke("GetNetworkTime", 60);
        }
    }

    /// <summary>
    /// 接受时间回调
    /// </summary>
    /// <param name="time"></param>
    public void WaittingForNetworkTimeGetBack(string time)
    {
        // An empty string means the fetch failed; a later retry handles it.
        if (time != string.Empty) // get it
        {
            // Convert.ToDateTime parses with the current culture and throws on text it can't read.
            lastGotDateTime = Convert.ToDateTime(time);
            lastGotRealtime = Time.realtimeSinceStartup;
            getNetworkTimeCompleted = true;
            CalculateLeftSecond();
        }
    }

    private void DestroyTimeThread()
    {
        if (getNetworkTimeThread != null) // 没有获取到时间时需要再次重试 重试之前先将线程清除
        {
            getNetworkTimeThread.Abort();
            getNetworkTimeThread = null;
        }

        if (!getNetworkTimeCompleted)
        {
            GetNetworkTime();
        }
    }

    /// <summary>
    /// 获取本地备份的时间，并且计算剩余时间 开始倒计时
    /// </summary>
    private void CalculateLeftSecond()
    {
        int passedSecond = TimeTools.GetTheLastDateTimeToTargetDateTimePassedSecond(lastGotDateTime, TimeTools.StringToDateTime(PlayerInformation.theLastGotFreeGiftDateTime));

        leftSecond = PlayerInformation.nextFreeGiftNeedSecond - passedSecond;

        // Clamped at 0 so an overdue gift is available right away.
        leftSecond = leftSecond < 0 ? 0 : leftSecond;

        startTimeBackwards = true;
    }

    private void TimeBackwards()
    {
        if (startTimeBackwards)
        {
            // Ticks once per real second, which ignores Time.timeScale; the first tick happens at
            // once because lastTickTime starts at 0.
            if (Time.realtimeSinceStartup - lastTickTime >= 1f)
            {
                lastTickTime = Time.realtimeSinceStartup;

                // Decrements keep going below zero.
                leftSecond--;

                if (leftSecond > 0)
                {
                    canGetGift = false;
                }
                else
                {
                    canGetGift = true;
                }
            }
        }
    }

    private void Update()
    {
        if (needGetNewTime)
        {
            needGetNewTime = false;
            getNetworkTimeCompleted = false;
            GetNetworkTime();
        }

        TimeBackwards();
    }

    /// <summary>
    /// Fires on both pause and resume; the fetch is deferred to Update.
    /// </summary>
    private void OnApplicationPause()
    {
        needGetNewTime = true;
    }

    /// <summary>
    /// 领取礼物之后计算最后领取时间
    /// </summary>
    public void CalculateTheLastGotFreeGiftDateTime()
    {
        // The claim time is the received time plus the real time passed since it came.
        PlayerInformation.SetFreeGiftTime(lastGotDateTime.AddSeconds(Time.realtimeSinceStartup - lastGotRealtime).ToString());
        // Restarts at 10800 s (3 h), whatever nextFreeGiftNeedSecond says.
        leftSecond = 10800;
    }
}
