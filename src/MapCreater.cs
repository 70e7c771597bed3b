/*
 * Turns the player's ground position into zone grid indices by dividing x and z by zoneSize and
 * truncating. With the default 300, position (650, 120) falls in zone (2, 0). Truncation goes
 * toward zero, so -100 also lands in zone 0. CheckPlayerPosition then compares these indices with
 * oldPlayerInZonePosition, component by component.
 */
using UnityEngine;

public class MapCreater : MonoBehaviour
{
    [SerializeField]
    int zoneSize = 300;
    [SerializeField]
    Transform player;
    [SerializeField]
    Vector2 mapSize;
    [SerializeField]
    Vector2 playerPosition = Vector2.zero;
    [SerializeField]
    Vector2 oldPlayerInZonePosition = new Vector2(99999,99999);
    [SerializeField]
    int playerInZoneNumber = 0;
    [SerializeField]
    int mapHorizontalLength;
    [SerializeField]
    int mapVerticalLength;

    [SerializeField]
    Vector2 playerInZonePosition;

    [SerializeField]
    public MapHorizontalPrefab[] mapHorizontalPrefab;
    [SerializeField]
    public Map2DArray[] map2DArray;
    
    void CheckPlayerPosition()
    {
        playerPosition = new Vector2(player.position.x, player.position.z);

        playerInZonePosition.x = (int)(playerPosition.x / zoneSize);

        playerInZonePosition.y = (int)(playerPosition.y / zoneSize);

        bool isChange = false;

        if (oldPlayerInZonePosition.x != playerInZonePosition.x)
        {
            isChange = true;
        }

        if (oldPlayerInZonePosition.y != playerInZonePosition.y)
        {
            isChange = true;
        }
    }

    void CreateMapZone()
    {
        
    }
}
