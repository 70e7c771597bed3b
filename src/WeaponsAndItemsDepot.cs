/*
 * Holds Inspector-assigned prefabs for weapons and pickups and hands out fresh `Instantiate`
 * copies. Each call creates a new object that the caller then owns. `GetWeapon` maps a
 * `WeaponType` to its level prefab. `GetRandomWeaponsAndItems` picks one of three pickups
 * uniformly.
 */
using UnityEngine;

public class WeaponsAndItemsDepot : MonoBehaviour {

	public GameObject heartItem;
	public GameObject expLightPointSign;
	public GameObject threeShotWeapon_01_Item;
	public GameObject fiveShotWeapon_01_Item;

	public GameObject lightPoint;

	public GameObject lv1Weapon;
	public GameObject lv2Weapon;
	public GameObject lv3Weapon;
	public GameObject lv4Weapon;
	public GameObject lv5Weapon;
	public GameObject lv6Weapon;
	public GameObject lv7Weapon;
	public GameObject lv8Weapon;
	public GameObject lv9Weapon;
	public GameObject lv10Weapon;
	public GameObject lv11Weapon;
	public GameObject lv12Weapon;
	public GameObject lv13Weapon;
	public GameObject lv14Weapon;
	public GameObject lv15Weapon;

	/// <summary>
	/// Each case instantiates the matching level prefab; an unmatched type returns null, so callers
	/// must check before use.
	/// </summary>
	public GameObject GetWeapon(WeaponType weaponType){
		switch(weaponType){
		case WeaponType.Lv1:return Instantiate(lv1Weapon);
		case WeaponType.Lv2:return Instantiate(lv2Weapon);
		case WeaponType.Lv3:return Instantiate(lv3Weapon);
		case WeaponType.Lv4:return Instantiate(lv4Weapon);
		case WeaponType.Lv5:return Instantiate(lv5Weapon);
		case WeaponType.Lv6:return Instantiate(lv6Weapon);
		case WeaponType.Lv7:return Instantiate(lv7Weapon);
		case WeaponType.Lv8:return Instantiate(lv8Weapon);
		case WeaponType.Lv9:return Instantiate(lv9Weapon);
		case WeaponType.Lv10:return Instantiate(lv10Weapon);
		case WeaponType.Lv11:return Instantiate(lv11Weapon);
		case WeaponType.Lv12:return Instantiate(lv12Weapon);
		case WeaponType.Lv13:return Instantiate(lv13Weapon);
		case WeaponType.Lv14:return Instantiate(lv14Weapon);
		case WeaponType.Lv15:return Instantiate(lv15Weapon);
		default:
			return null;
		}
	}
	//生命道具
	public GameObject GetHeart(){
		// Same prefab as case 0 of the random pick below.
		return Instantiate(heartItem);
	}

	public GameObject GetRandomWeaponsAndItems(){
		// The integer overload excludes the upper bound, so index is 0, 1 or 2, each one in three,
		// and the default branch cannot be reached.
		int index=Random.Range(0,3 );
		switch(index){
		case 0:return Instantiate(heartItem);

		case 1:return Instantiate(threeShotWeapon_01_Item);
		case 2:return Instantiate(fiveShotWeapon_01_Item);
		default:
			return null ;
		}
	}
}
