/*
 * Keeps the latest weapon type passed to GetUniqueSkill in a public field.
 */
using UnityEngine;

public class UniqueSkillSystem : MonoBehaviour {
	public WeaponType weaponType;

	//武器車會呼叫此訂, 來設定武器種類.
	public void GetUniqueSkill(WeaponType getWeaponType) {
		weaponType = getWeaponType;
	}
}
