/*
 * Cycles through or selects the car's paint from a serialized list of color and material pairs. It
 * applies the chosen material to every MeshRenderer under the car and records the chosen color in
 * usingColor.
 */
using UnityEngine;

public class CarChangeColor : MonoBehaviour 
{
	[SerializeField]private CarColorInfo[] carColorInfos;
	public CarColor usingColor;
	private int colorIndex;

	private void Start() 
	{
		// With an empty list, usingColor keeps its default value.
		if(carColorInfos.Length > 0)
		{
			usingColor = carColorInfos[0].carColor;
		}
	}

	public void ChangeColor()
	{
		Material material;
		// Applies the current entry, then advances and wraps. With 3 entries and index 2, entry 2
		// is applied and the index returns to 0. The first call re-applies entry 0, which Start
		// already recorded.
		material = carColorInfos[colorIndex].material;
		usingColor = carColorInfos[colorIndex].carColor;
		colorIndex++;
		colorIndex = colorIndex >= carColorInfos.Length ? 0 : colorIndex;
		
		MeshRenderer[] meshRenderers;
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.material = material;
		}
	}
	
	public void ChangeColor(CarColor carColor)
	{
		Material material = null;
		// Takes the first entry whose color matches. If none matches, usingColor is left
		// unchanged.
		for(int i = 0; i < carColorInfos.Length; i++)
		{
			if(carColorInfos[i].carColor == carColor)
			{
				material = carColorInfos[i].material;
				usingColor = carColorInfos[i].carColor;
				break;
			}
		}
		
		MeshRenderer[] meshRenderers;
		meshRenderers = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.material = material;
		}
	}
}
