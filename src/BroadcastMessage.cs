/*
 * Destroys its own message object when DestroyMessage is called.
 */
using UnityEngine;

public class BroadcastMessage : MonoBehaviour
{
	//---------
	
	public void DestroyMessage()
	{
		Destroy(gameObject);
	}
	//---------
}
