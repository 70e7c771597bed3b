/*
 * Moves two joystick sprites: texture 1 marks where a touch began and texture 2 follows the
 * finger, and ResetPosition returns both to texture 1's starting position.
 */
using UnityEngine;

public class Joystick : MonoBehaviour {
	[SerializeField]
	Camera nguiCamera;
	public Transform joystick_Texture1;
	public Transform joystick_Texture2;

	public Vector3 originPosition;

	public void Start () {
		// Captured in Start, so a ResetPosition before Start has run puts both at (0, 0, 0).
		originPosition = joystick_Texture1.position;
	}

	public void Show () {
		joystick_Texture1.gameObject.SetActive (true);
		joystick_Texture2.gameObject.SetActive (true);
	}

	public void Hide () {
		joystick_Texture1.gameObject.SetActive (false);
		joystick_Texture2.gameObject.SetActive (false);
	}

	public void SetPosition (Vector2 startPointPosition, Vector2 nowPointPosition) {
		// Each Vector2 becomes a world position with z set to 0.
		joystick_Texture1.position = startPointPosition;
		joystick_Texture2.position = nowPointPosition;
	}

	public void SetPosition (Vector2 nowPointPosition) {
		joystick_Texture2.position = nowPointPosition;
	}

	public void ResetPosition () {
		joystick_Texture1.position = originPosition;
		joystick_Texture2.position = originPosition;
	}
}
