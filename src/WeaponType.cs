/*
 * Fifteen weapon levels; each LvN has value N minus one, so Lv15 is 14.
 */
using UnityEditor;
using UnityEngine;

// 武器类型
public enum WeaponType{
	Lv1,
	Lv2,
	Lv3,
	Lv4,
	Lv5,
	Lv6,
	Lv7,
	Lv8,
	Lv9,
	Lv10,
	Lv11,
	Lv12,
	Lv13,
	Lv14,
	Lv15,
}
