// Stand-in for the ad networks (Unity Ads as network 1, Google as network 2): reports which network
// has a video, and on WatchVideo calls back as a finished view would.
using System;
using UnityEngine;

public class AD : MonoBehaviour
{
    public bool unityVideoReady = true;
    public bool googleVideoReady = true;

    public bool HasUnityAD() { return unityVideoReady; }
    public bool HasGoogleAD() { return googleVideoReady; }
    public bool HasUnityAndGoogleAD() { return unityVideoReady && googleVideoReady; }

    public void WatchVideo(int network, Action finished)
    {
        Debug.Log("AD.WatchVideo: network " + network);
        if ((network == 1 && unityVideoReady) || (network == 2 && googleVideoReady)) finished();
    }
}
