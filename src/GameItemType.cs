/*
 * Four item kinds, implicitly numbered 0 to 3 in listed order.
 */
using UnityEngine;

public enum GameItemType
{
    Heart,
    Weapon,
    ExpLightPoint,
    ExpLightPointSign,
}
