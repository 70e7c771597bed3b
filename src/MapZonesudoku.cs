/*
 * Serializable value type holding a single private MapZone named mapZone0.
 */
using System;
using UnityEngine;

#region 结构
/// <summary>
/// 地方块区域结构
/// </summary>
[Serializable]
public struct MapZoneSudoku
{
    private MapZone mapZone0;
}
#endregion
