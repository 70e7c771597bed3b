/*
 * Holds a grid of Map sections, indexed by row in map2DArray and by position within each row's
 * maps. ShowMap runs the given delegate at once without touching any section. The private helpers
 * reset a section's build and distance-check timer, skipping indices outside the grid.
 * InstantiateAll does this for every section and is guarded so it runs at most once.
 */
using UnityEngine;

public class MapsManager : MonoBehaviour
{
    public Map2DArray[] map2DArray;

    private bool once = false;

    public void ShowMap(int x, int y, GameResetSystem.DelegatePresetPlant delegatePresetPlant)
    {
        delegatePresetPlant();
    }

    private void ResetNearMapsCheckDistanceTime(int x, int y, GameResetSystem.DelegatePresetPlant delegatePresetPlant)
    {
        // Neighbours along the first index are shown and built without the delegate. Only the
        // middle section runs it, when its build completes or at once if it is already built.
        ResetMapsCheckDistanceTime(x - 1, y, true);
        ResetMapsCheckDistanceTime(x, y, delegatePresetPlant, true);
        ResetMapsCheckDistanceTime(x + 1, y, true);
    }

    private void ResetMapsCheckDistanceTime(int x, int y, bool showNow)
    {
        if (x >= 0 && x < map2DArray.Length)
        {
            if (y >= 0 && y < map2DArray[x].maps.Length)
            {
                map2DArray[x].maps[y].ResetCheckDistanceTime(false, true, showNow);
            }
        }
    }

    private void ResetMapsCheckDistanceTime(int x, int y, GameResetSystem.DelegatePresetPlant delegatePresetPlant, bool showNow)
    {
        if (x >= 0 && x < map2DArray.Length)
        {
            if (y >= 0 && y < map2DArray[x].maps.Length)
            {
                map2DArray[x].maps[y].ResetCheckDistanceTime(delegatePresetPlant, false, showNow);
            }
        }
    }

    private void InstantiateAll()
    {
        if (!once)
        {
            once = true;
            for (int i = 0; i < map2DArray.Length; i++)
            {
                for (int j = 0; j < map2DArray[i].maps.Length; j++)
                {
                    map2DArray[i].maps[j].ResetCheckDistanceTime(false, true, true);
                }
            }
        }
    }
}
