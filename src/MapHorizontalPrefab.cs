using System;
using UnityEngine;

#region 结构
/// <summary>
/// The attribute lets Unity save and show this struct inside serialized fields.
/// </summary>
[Serializable]
public struct MapHorizontalPrefab
{
    /// <summary>
    /// [prefab][x]
    /// </summary>
    public GameObject[] mapPrefabs;
}
#endregion
