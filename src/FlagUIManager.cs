/*
 * Spawns a marker from the flag pool, parents it under this object at unit scale, and initializes
 * it for the given flag type.
 */
using UnityEngine;

public class FlagUIManager : MonoBehaviour
{
    public FlagUI InstantiateFlagUI(FlagType flagType, bool isHideRealFlag)
    {
        FlagUI flagUI = GamePool.flagUIPool.Spawn().GetComponent<FlagUI>();

        flagUI.transform.parent = transform;
        flagUI.transform.localScale = Vector3.one;
        flagUI.Initialize(flagType, isHideRealFlag);

        return flagUI;
    }
}
