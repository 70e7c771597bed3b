/*
 * Declares four behaviour states: RunAway, Attack, Avoid and Stroll.
 */
using UnityEngine;

public enum AIState{
	RunAway,
	Attack,
	Avoid,
	Stroll,
}
