/*
 * Keyboard tools for recording: P toggles pause, keys 1–9 set the time scale to 0.1–0.9, H toggles
 * the UI camera, and A, S, D and F switch the ambient lighting presets.
 */
using UnityEngine;

public class RECTools : MonoBehaviour
{
	private bool isPause;
	public Camera uiCamera;
	private bool isHide;

	public AmbientSystem ambientSystem;

	void Update () 
	{
		if ( Input.GetKeyDown(KeyCode.P) ) 
		{
			Pause();
		}
		if ( Input.GetKeyDown(KeyCode.Alpha1) ) 
		{
			SetTimeScale( 0.1f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha2) ) 
		{
			SetTimeScale( 0.2f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha3) ) 
		{
			SetTimeScale( 0.3f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha4) ) 
		{
			SetTimeScale( 0.4f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha5) ) 
		{
			SetTimeScale( 0.5f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha6) ) 
		{
			SetTimeScale( 0.6f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha7) ) 
		{
			SetTimeScale( 0.7f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha8) ) 
		{
			SetTimeScale( 0.8f );
		}
		if ( Input.GetKeyDown(KeyCode.Alpha9) ) 
		{
			SetTimeScale( 0.9f );
		}
		if ( Input.GetKeyDown(KeyCode.H) ) 
		{
			Hide();
		}

		if ( Input.GetKeyDown(KeyCode.A) ) 
		{
			ambientSystem.Morning();
		}
		if ( Input.GetKeyDown(KeyCode.S) ) 
		{
			ambientSystem.Noon();
		}
		if ( Input.GetKeyDown(KeyCode.D) ) 
		{
			ambientSystem.Sunset();
		}
		if ( Input.GetKeyDown(KeyCode.F) ) 
		{
			ambientSystem.Night();
		}
	}

	/// <summary>
	/// The toggle reads isPause, which SetTimeScale keeps in step, so pressing any key from 1 to 9
	/// also counts as unpausing.
	/// </summary>
	private void Pause()
	{
		if ( !isPause ) 
		{
			SetTimeScale ( 0 );
		}
		else 
		{
			SetTimeScale ( 1 );
		}
	}

	private void SetTimeScale( float timeScale )
	{
		if ( timeScale == 0 ) 
		{
			isPause = true;
		}
		else 
		{
			isPause = false;
		}

		Time.timeScale = timeScale;
		// The physics step scales with time. A scale of 0.5 gives 0.01 s, so physics keeps the
		// same number of steps per game second; at 0 the step also becomes 0.
		Time.fixedDeltaTime = 0.02f*Time.timeScale;
	}

	private void Hide()
	{
		if ( !isHide ) 
		{
			isHide = true;
			uiCamera.enabled = false;
		}
		else 
		{
			isHide = false;
			uiCamera.enabled = true;
		}
	}
}
