/*
 * Serializable inspector data: a named row of map prefabs and a named row of Map sections.
 */
using UnityEngine;

[System.Serializable]
public class MapHorizontalPrefab
{
    public string horizontalName;
    public GameObject[] mapPrefab;
}

[System.Serializable]
public class Map2DArray
{
    public string arrayName;
    public Map[] maps;
}

public class MapNode : MonoBehaviour
{
}
