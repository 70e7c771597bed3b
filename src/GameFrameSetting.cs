/*
 * Applies the inspector frame-rate value as the application's target frame rate once, at Start.
 */
using UnityEngine;

public class GameFrameSetting : MonoBehaviour {
	public int reameRate = 60;
	
	void Start()
	{
		Application.targetFrameRate = reameRate;
	}
}
