/*
 * Declares three difficulty levels, ordered Easy, Normal and Hard.
 */
using UnityEngine;

	public enum AIFeature{
		Easy,
		Normal,
		Hard,
	}
