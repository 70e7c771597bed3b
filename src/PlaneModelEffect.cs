/*
 * Gives a plane model a hit reaction: a flicker that swaps the renderer between two materials,
 * plus a shake that jitters the model's local position and then eases it back to zero. BeHitEffect
 * starts both. The flicker only starts when no hit effect is running. Each hit restarts the shake
 * timers.
 */
using UnityEngine;

public class PlaneModelEffect : MonoBehaviour {
	private Transform myTransform;
	[SerializeField]
	private Material planeDefaultMaterial;
	[SerializeField]
	private Material planeBeHitMaterial;
	[SerializeField]
	private Renderer myRenderer;
	private bool beHitEffectOn;

	private bool isShaking;
	private bool resetPosition;

	void Awake () {
		myTransform = transform;
	}

	/// <summary>
	/// Flicker runs six toggles 0.2 s apart: hit material at 0, 0.4 and 0.8 s, and default at 0.2,
	/// 0.6 and 1.0 s. BeHitEffectCancel also restores the default material after 1 s.
	/// </summary>
	public void BeHitEffect(){
		if(!beHitEffectOn){
			beHitEffectOn = true;
			flickerCount = 0;
			Flicker();
			CancelInvoke("BeHitEffectCancel");
			Invoke("BeHitEffectCancel", 1f);
		}
		Shake();
	}

	private int flickerCount;
	private bool flickerOn;
	public void Flicker(){
		flickerCount ++;
		if(!flickerOn){
			flickerOn = true;
			myRenderer.material = planeBeHitMaterial;
		}else{
			flickerOn = false;
			myRenderer.material = planeDefaultMaterial;
		}
		if(flickerCount == 6){
			CancelInvoke("Flicker");
		}else{
			Invoke("Flicker", 0.2f);
		}
	}

	public void BeHitEffectCancel(){
		beHitEffectOn = false;
		myRenderer.material = planeDefaultMaterial;
	}

	/// <summary>
	/// A new hit cancels any pending reset, so the model keeps jittering until 0.5 s after the last
	/// hit. It then spends 1 s easing home.
	/// </summary>
	void Shake (){
		isShaking = true;
		resetPosition = false;
		CancelInvoke("ResetPosition");
		Invoke("ResetPosition", 0.5f);
	}

	void ResetPosition (){
		resetPosition = true;
		CancelInvoke("StopShake");
		Invoke("StopShake", 1f);
	}

	void StopShake (){
		isShaking = false;
	}

	void Update (){
		if(isShaking){
			if(!resetPosition){
				// Each frame moves the model part of the way (deltaTime*10) toward a fresh random
				// point 4 units from the origin, which gives a jitter.
				myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, Random.onUnitSphere*4, Time.deltaTime*10);
			}else{
				myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, Vector3.zero, Time.deltaTime*10);
			}
		}
	}
}
