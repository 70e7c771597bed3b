/*
 * Declares a GameManager reference and private round-timing fields, with no methods using them.
 */
using UnityEngine;

public class GameTimeSystem : MonoBehaviour
{
	[SerializeField]
	private GameManager gameManager;
	
	
	private float startTime;
	private int randomSecond;
	private int startSecond;
	private float leftSecond;
	
	private bool isActive = false;
}
