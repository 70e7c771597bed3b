using UnityEngine;

/// <summary>
/// Ambient light presets for the scene, chosen with the recording keys.
/// </summary>
public class AmbientSystem : MonoBehaviour
{
	public void Morning()
	{
		RenderSettings.ambientLight = new Color(0.82f, 0.78f, 0.7f);
	}

	public void Noon()
	{
		RenderSettings.ambientLight = new Color(1f, 1f, 1f);
	}

	public void Sunset()
	{
		RenderSettings.ambientLight = new Color(0.9f, 0.55f, 0.35f);
	}

	public void Night()
	{
		RenderSettings.ambientLight = new Color(0.2f, 0.22f, 0.35f);
	}
}
