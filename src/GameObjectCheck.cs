using UnityEngine;

/// <summary>
/// Hides the object when it is 600 or more units from the player, or from the camera if there is no
/// player. Farther objects are checked less often.
/// </summary>
public class GameObjectCheck : MonoBehaviour {
	[SerializeField] private GameCamera gameCamera;
	private Transform player;
	private bool isShow = true;

	// Use this for initialization
	void Start () {
		if (gameCamera == null) {
			gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<GameCamera>();
		}
		
		// The random first delay spreads the checks of many objects across frames.
		Invoke("CheckDistance", 1f + Random.Range(0f, 1.1f));
	}
	
	public void CheckDistance() {
		float minDelay = 1f;
		float maxDelay = 2.1f;
		int steps = 1;
		
		float distance = 0f;
		if (gameCamera.player != null) {
			distance = (gameCamera.player.position - transform.position).magnitude;
		} else {
			distance = (transform.position - gameCamera.transform.position).magnitude;
		}
		
		if (distance < 600f) {
         if (!isShow) {
            Show();
         }
		} else {
         if (isShow) {
            Hide();
         }
		}


		// For example, a distance of 1500 gives steps = 3, and the next check comes between 2.51 s and
		// 4.01 s. Within 600 the interval is 1 to 1.01 s.
		steps = Mathf.CeilToInt(distance / 600f);
		
		maxDelay = (steps - 1) * 1.5f + 1.01f;
		minDelay = maxDelay - 1.5f;
		minDelay = minDelay < 1f ? 1f : minDelay;
		
		Invoke("CheckDistance", Random.Range(minDelay, maxDelay));
   }
   
	public void Show() {
		isShow = true;
		gameObject.SetActive(true);
	}
   
	public void Hide() {
		isShow = false;
		gameObject.SetActive(false);
	}
}
