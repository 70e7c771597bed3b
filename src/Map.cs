/*
 * Streams a map section's prefabs in and out by distance. Initialize sorts the prefab entries into
 * a priority list of ground, water and road tiles and a list of everything else. A
 * self-rescheduling CheckDistance shows and builds the section when the player, or the camera if
 * there is no player, is within 1000 units, and hides it when farther. Building runs as a
 * coroutine: priority tiles first, then the rest nearest-to-camera first. The isInstantiating,
 * wasInstantiated and list fields carry its progress between runs. Callers can also force a build
 * with ResetCheckDistanceTime, optionally running a delegate when it completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Map : MonoBehaviour
{
    public GameCamera gameCamera;
    Transform player;
    
    public PrefabInstantiaInfo[] prefabInstantiaInfos;

    /// <summary>
    /// GameObjectCheck components added to each non-priority object that is built; ResetGOCList
    /// calls Show on all of them.
    /// </summary>
    List<GameObjectCheck> gocList = new List<GameObjectCheck>();

    /// <summary>
    /// Set once both lists are built. After that, build requests only show the section, and the
    /// delegate form runs its delegate at once.
    /// </summary>
    public bool wasInstantiated = false;
    /// <summary>
    /// True while a build coroutine runs; it blocks a second build and blocks Hide.
    /// </summary>
    bool isInstantiating = false;

    bool isShow = true;
    /// <summary>
    /// The running build coroutine reads this on every pass, so a later call can switch an ongoing
    /// one-by-one build to all-at-once.
    /// </summary>
    bool isInstantiateOneByOne = false;

    List<PrefabInstantiaInfo> priorityInstantiateList = new List<PrefabInstantiaInfo>();
    List<PrefabInstantiaInfo> instantiateList = new List<PrefabInstantiaInfo>();


    /// <summary>
    /// Activates only when the section is currently hidden, so repeated calls do nothing.
    /// </summary>
    public void Show()
    {
        if (!isShow)
        {
            isShow = true;
            gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Refused during a build, because deactivating this object would stop the build coroutine
    /// running on it.
    /// </summary>
    public void Hide()
    {
        if (!isInstantiating && isShow)
        {
            isShow = false;
            gameObject.SetActive(false);
        }
    }
    
    void Start()
    {
        if (gameCamera == null)
        {
            gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
        }
        Initialize();
        // The random first delay of 0.01 to 6.01 s spreads the first checks of many sections over
        // several seconds.
        Invoke("CheckDistance", Random.Range(0.01f, 6.01f));
    }

    void Initialize()
    {
        priorityInstantiateList = new List<PrefabInstantiaInfo>();
        instantiateList = new List<PrefabInstantiaInfo>();

        // Entries are split by prefab name alone. Listed names build first and are not tracked in
        // gocList; the rest go to instantiateList.
        foreach (PrefabInstantiaInfo pi in prefabInstantiaInfos)
        {
            switch (pi.prefab.name)
            {
                case "Env_Seawall_Straight":
                case "Env_Beach_Straight_Long":
                case "Env_Beach_Straight":
                case "Env_Beach_Straight1":
                case "Env_Beach_StraightShape2":
                case "Desert":
                case "Lawn":
                case "Lawn(40X80)":
                case "Lawn(40X320)":
                case "Lawn(80X480)":
                case "Lawn(80X800)":
                case "Lawn(80X1000)":
                case "Lawn(120X120)":
                case "Lawn(120x160)":
                case "LawN(120X440)":
                case "Lawn(120x480)":
                case "Lawn(160X120)":
                case "Lawn(160X280)":
                case "Lawn(160x1000)":
                case "Lawn(200X280)":
                case "Lawn(200X320)":
                case "Lawn(200X360)":
                case "Lawn(200X400)":
                case "Lawn(240x200)":
                case "Lawn(320X40)":
                case "Lawn(360X120)":
                case "Lawn(400X400)":
                case "Lawn(560X320)":
                case "Lawn(680x160)":
                case "Lawn(760X200)":
                case "Lawn(920X40)":
                case "Lawn(920X120)":
                case "Lawn(920X200)":
                case "hu":
                case "Env_Water_Tile_02":
                case "Env_Water_Tile_01":
                case "QiPao":
                case "road_square_mesh":
                    priorityInstantiateList.Add(pi);
                    break;
                default:
                    instantiateList.Add(pi);
                    break;
            }
        }
    }

    /// <summary>
    /// Requests a build, which is ignored if the section is already built or building. It can also
    /// reshow tracked objects, and it restarts the distance-check timer.
    /// </summary>
    public void ResetCheckDistanceTime(bool instantiateOneByOne, bool resetGOCList, bool showNow)
    {
        InstantiateObjs(instantiateOneByOne, showNow);

        if (resetGOCList)
        {
            ResetGOCList();
        }
        
        // Cancelling first keeps one pending CheckDistance per section, since each run schedules
        // the next.
        CancelInvoke("CheckDistance");
        Invoke("CheckDistance", Random.Range(0.01f, 6.01f));
    }
    
    public void ResetCheckDistanceTime(GameResetSystem.DelegatePresetPlant delegatePresetPlant, bool instantiateOneByOne, bool showNow)
    {
        InstantiateObjs(delegatePresetPlant, instantiateOneByOne, showNow);

        // Unlike the other overload, this one reshows the GameObjectCheck objects unconditionally.
        ResetGOCList();

        CancelInvoke("CheckDistance");
        Invoke("CheckDistance", Random.Range(0.01f, 6.01f));
    }

    /// <summary>
    /// Decides whether to show and build or to hide this section, then schedules its own next run.
    /// </summary>
    void CheckDistance()
    {
        float minDelay = 1f;

        float maxDelay = 2.1f;

        int steps = 1;

        float distance = 0f;

        if (gameCamera.player != null)
        {
            // Plain distance. It is compared with 1000 units to show or hide, and turned into the
            // next delay below.
            distance = (gameCamera.player.position - this.transform.position).magnitude;
        }
        else
        {
            distance = (gameCamera.transform.position - transform.position).magnitude;
        }

        if (distance < 1000f)
        {
            if (!isShow)
            {
                Show();
            }
            // Near sections keep building one object per frame within the distance limit; a
            // section that is already built is only shown.
            InstantiateObjs(true, true);
        }
        else
        {
            if (isShow)
            {
                Hide();
            }
        }

        // Farther sections check less often: at 2500 units steps is 3, so the next check falls in 1
        // to 5.01 s; inside 1000 it is 1 to 1.01 s.
        steps = Mathf.CeilToInt((distance / 1000f));
        maxDelay = (steps - 1) * 2 + 1.01f;
        Invoke("CheckDistance", Random.Range(minDelay, maxDelay));
    }

    void InstantiateObjs(bool instantiateOneByOne, bool showNow)
    {
        if (showNow)
        {
            Show();
        }
        // Set even when no new coroutine starts, which changes how an ongoing build continues.
        isInstantiateOneByOne = instantiateOneByOne;
        if (!wasInstantiated && !isInstantiating)
        {
            StartCoroutine(InstantiateObjs2());
        }
    }

    void InstantiateObjs(GameResetSystem.DelegatePresetPlant delegatePresetPlant, bool instantiateOneByOne, bool showNow)
    {
        if (showNow)
        {
            Show();
        }
        isInstantiateOneByOne = instantiateOneByOne;
        if (!wasInstantiated && !isInstantiating)
        {
            StartCoroutine(InstantiateObjs2(delegatePresetPlant));
        }
        else
        {
            // The section is already built or mid-build, so the delegate runs now without waiting
            // for the running build.
            delegatePresetPlant();
        }
    }

    IEnumerator InstantiateObjs2()
    {
        // Stays true through every yield, so CheckDistance and reset calls do not start a second
        // copy.
        isInstantiating = true;

        // Priority tiles ignore distance and are all built on the first run; nulling the list
        // stops later runs from repeating them.
        if (priorityInstantiateList != null && priorityInstantiateList.Count > 0)
        {
            for (int i = 0; i < priorityInstantiateList.Count; i++)
            {
                GameObject go = Instantiate(priorityInstantiateList[i].prefab);
                go.transform.parent = priorityInstantiateList[i].parent.transform;
                go.transform.localPosition = priorityInstantiateList[i].localPosition;
                go.transform.localEulerAngles = priorityInstantiateList[i].localEulerAngle;
                go.transform.localScale = priorityInstantiateList[i].localSize;

                if (isInstantiateOneByOne)
                {
                    // Builds one tile per frame in one-by-one mode, and all tiles in one frame
                    // otherwise.
                    yield return null;
                }
            }
            priorityInstantiateList = null;
        }

        if (instantiateList != null && instantiateList.Count > 0)
        {
            int minDistanceIndex = 0;
            float minDistance = 0f;
            float tempDistance = 0f;
            Transform myTransform = this.transform;
            Transform cameraTransform = gameCamera.transform;
            if (isInstantiateOneByOne)
            {
                // Each pass of the while loop builds at most one object, then waits a frame.
                while (instantiateList.Count > 0)
                {
                    if (isInstantiateOneByOne)
                    {
                        for (int i = 0; i < instantiateList.Count; i++)
                        {
                            // Approximates the world position as this section's position plus the
                            // entry's local offset, then compares squared distances to the camera.
                            // Since 640000 is 800 squared, only objects within 800 units get
                            // built.
                            Vector3 goWorldPosition = myTransform.position + instantiateList[i].localPosition;
                            tempDistance = (cameraTransform.position - goWorldPosition).sqrMagnitude;
                            if (i == 0)
                            {
                                minDistance = tempDistance;
                                minDistanceIndex = 0;
                            }
                            else
                            {
                                if (tempDistance < minDistance)
                                {
                                    minDistance = tempDistance;
                                    minDistanceIndex = i;
                                }

                            }
                            if (minDistance < 640000f)
                            {
                                // The nearest entry is built and removed only on the last index,
                                // after the full scan, so the indices used during the scan stay
                                // valid.
                                if (i == instantiateList.Count - 1)
                                {
                                    GameObject go = Instantiate(instantiateList[minDistanceIndex].prefab);
                                    go.transform.parent = instantiateList[minDistanceIndex].parent.transform;
                                    go.transform.localPosition = instantiateList[minDistanceIndex].localPosition;
                                    go.transform.localEulerAngles = instantiateList[minDistanceIndex].localEulerAngle;
                                    go.transform.localScale = instantiateList[minDistanceIndex].localSize;
                                    gocList.Add(go.AddComponent<GameObjectCheck>());
                                    instantiateList.RemoveAt(minDistanceIndex);
                                }
                            }


                        }
                        // Nothing left within reach: the build stops so the section can be hidden,
                        // and the next distance check starts it again.
                        if (minDistance >= 640000f)
                        {
                            isInstantiating = false;
                            yield break;
                        }
                    }
                    else
                    {
                        // Reached when isInstantiateOneByOne was switched off mid-build; the block
                        // below then builds whatever is left in one frame.
                        break;
                    }
                    yield return null;
                }
            }

            // Builds every remaining entry in one frame, with no distance limit.
            if (!isInstantiateOneByOne)
            {
                for (int i = 0; i < instantiateList.Count; i++)
                {
                    GameObject go = Instantiate(instantiateList[i].prefab);
                    go.transform.parent = instantiateList[i].parent.transform;
                    go.transform.localPosition = instantiateList[i].localPosition;
                    go.transform.localEulerAngles = instantiateList[i].localEulerAngle;
                    go.transform.localScale = instantiateList[i].localSize;
                    gocList.Add(go.AddComponent<GameObjectCheck>());
                }
            }
            // Reached only after all entries are built; an early stop above keeps the partly
            // emptied list for the next run to resume.
            instantiateList = null;
        }

        isInstantiating = false;
        wasInstantiated = true;


    }

    /// <summary>
    /// Same build as above, without stopping early, then it runs the delegate.
    /// </summary>
    IEnumerator InstantiateObjs2(GameResetSystem.DelegatePresetPlant delegatePresetPlant)
    {
        isInstantiating = true;

        if (priorityInstantiateList != null && priorityInstantiateList.Count > 0)
        {
            for (int i = 0; i < priorityInstantiateList.Count; i++)
            {
                GameObject go = Instantiate(priorityInstantiateList[i].prefab);
                go.transform.parent = priorityInstantiateList[i].parent.transform;
                go.transform.localPosition = priorityInstantiateList[i].localPosition;
                go.transform.localEulerAngles = priorityInstantiateList[i].localEulerAngle;
                go.transform.localScale = priorityInstantiateList[i].localSize;

                if (isInstantiateOneByOne)
                {
                    yield return null;
                }
            }
            priorityInstantiateList = null;
        }

        if (instantiateList != null && instantiateList.Count > 0)
        {
            int minDistanceIndex = 0;
            float minDistance = 0f;
            float tempDistance = 0f;
            Transform myTransform = this.transform;
            Transform cameraTransform = gameCamera.transform;
            if (isInstantiateOneByOne)
            {
                while (instantiateList.Count > 0)
                {
                    if (isInstantiateOneByOne)
                    {
                        for (int i = 0; i < instantiateList.Count; i++)
                        {
                            Vector3 goWorldPosition = myTransform.position + instantiateList[i].localPosition;
                            tempDistance = (cameraTransform.position - goWorldPosition).sqrMagnitude;
                            if (i == 0)
                            {
                                minDistance = tempDistance;
                                minDistanceIndex = 0;
                            }
                            else
                            {
                                if (tempDistance < minDistance)
                                {
                                    minDistance = tempDistance;
                                    minDistanceIndex = i;
                                }
                            }
                            // If the nearest remaining entry is 800 units or more away, a pass
                            // builds nothing and the loop retries next frame, so the delegate
                            // waits until the camera comes close enough.
                            if (minDistance < 640000f)
                            {
                                if (i == instantiateList.Count - 1)
                                {
                                    GameObject go = Instantiate(instantiateList[minDistanceIndex].prefab);
                                    go.transform.parent = instantiateList[minDistanceIndex].parent.transform;
                                    go.transform.localPosition = instantiateList[minDistanceIndex].localPosition;
                                    go.transform.localEulerAngles = instantiateList[minDistanceIndex].localEulerAngle;
                                    go.transform.localScale = instantiateList[minDistanceIndex].localSize;
                                    gocList.Add(go.AddComponent<GameObjectCheck>());
                                    instantiateList.RemoveAt(minDistanceIndex);
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                    yield return null;
                }
            }

            if (!isInstantiateOneByOne)
            {
                for (int i = 0; i < instantiateList.Count; i++)
                {
                    GameObject go = Instantiate(instantiateList[i].prefab);
                    go.transform.parent = instantiateList[i].parent.transform;
                    go.transform.localPosition = instantiateList[i].localPosition;
                    go.transform.localEulerAngles = instantiateList[i].localEulerAngle;
                    go.transform.localScale = instantiateList[i].localSize;
                    gocList.Add(go.AddComponent<GameObjectCheck>());
                }
            }
            instantiateList = null;
        }

        // Runs before isInstantiating is cleared, so a delegate that requests another build still
        // sees this build as running.
        delegatePresetPlant();
        isInstantiating = false;
        wasInstantiated = true;
    }

    void ResetGOCList()
    {
        for (int i = 0; i < gocList.Count; i++)
        {
            gocList[i].Show();
        }
    }
}
