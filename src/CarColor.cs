/*
 * Car colour names, each paired with a Material for Inspector setup.
 */
using UnityEngine;


	public enum CarColor{
		Red,
		Yellow,
		Blue,
		Black,
		White,
		Green,
		Normal,
	}

	[System.Serializable]
	public struct CarColorInfo{
		public CarColor carColor;
		public Material material;
	}
