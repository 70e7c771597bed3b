using System;

#region 结构
/// <summary>
/// 二维数组结构
/// </summary>
[Serializable]
public struct Map2DArray
{
    /// <summary>
    /// One row of maps; Unity won't serialize jagged arrays, so each row is wrapped.
    /// </summary>
    public Map[] maps;
}
#endregion
