/*
 * Takes heart pickups from the WeaponsAndItemsDepot and places them at random points around a
 * centre, inside X and Z bounds. Active starts a repeating spawner: once the game camera is found,
 * the game state is Start and fewer than 99 items exist, it places one heart 325 to 350 units from
 * the camera, first trying at 5 s and then 15 s after each attempt. The public InstantiateItem
 * overload instead places a given number of hearts around any position. Both paths run
 * FindInstantiatePoint as a coroutine and then read the shared instantiatePoint field it leaves
 * behind.
 */
using UnityEngine;
using System.Collections;

public class HeartCreater : MonoBehaviour {
	/// <summary>
	/// Allowed X span as (min, max); a point on either edge still counts as inside.
	/// </summary>
	[SerializeField] 	Vector2 instantiateRangeX = new Vector2(100, 2900);
	[SerializeField] 	Vector2 instantiateRangeZ = new Vector2(100, 2900);
	[SerializeField]	Transform player;
	RaycastHit rayHit;
	[SerializeField]	LayerMask layer;
	Vector3 instantiatePoint;

	WeaponsAndItemsDepot weaponsAndItemsDepot;


	public void Active () {
		// The camera is polled once a second until found.
		InvokeRepeating ("FindPlayer", 1, 1);
		Invoke ("InstantiateItem", 5);
	}
	
	/// <summary>
	/// Stops the spawn timer and any spawn still searching for a point. A FindPlayer poll still
	/// running is not cancelled.
	/// </summary>
	public void Reset () {
		CancelInvoke ("InstantiateItem");
		StopAllCoroutines ();
	}

	void FindPlayer () {
		GameObject player = GameObject.FindWithTag ("GameCamera");
		if (player != null) {
			this.player = player.transform;
			CancelInvoke ("FindPlayer");
		}
	}
	
	void InstantiateItem () {
		if (GameManager.gameState == GameState.Start) {
			// Until FindPlayer succeeds player is null, so early attempts only reschedule for 15 s
			// later.
			if (player && GameResetSystem.GetGameItemCount() < 99) {
				StartCoroutine (InstantiateItem2 ());
			} else {
				Invoke ("InstantiateItem", 15);
			}
		} else {
			Invoke ("InstantiateItem", 15);
		}
	}
	
	IEnumerator InstantiateItem2 () {
		yield return StartCoroutine (FindInstantiatePoint (player.position, 325, 350));
		
		if (!weaponsAndItemsDepot) {
			weaponsAndItemsDepot = GameObject.FindWithTag ("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot> ();
		}

		// After ten failed tries the last out-of-range point is left in instantiatePoint, so this
		// check is what drops the spawn.
		if (!IsOutRange (instantiatePoint)) {
			GameObject item = weaponsAndItemsDepot.GetHeart ();
			item.GetComponent<GameItem>().Initialized ();
			Vector3 position = instantiatePoint;
			// The heart is placed at height 200 whatever the ground height is at that point.
			position.y = 200;
			item.transform.position = position;
		}

		// The next attempt is scheduled only when this coroutine completes, so a Reset that stops
		// it mid-search also ends the cycle.
		Invoke ("InstantiateItem", 15);
	}

	public void InstantiateItem (Vector3 instantiatePosition, int minRange, int maxRange, int count) {
		// The object is activated first because StartCoroutine cannot start a coroutine on an
		// inactive GameObject.
		gameObject.SetActive (true);
		StartCoroutine (InstantiateItem2 (instantiatePosition, minRange, maxRange, count));
	}

	IEnumerator InstantiateItem2 (Vector3 instantiatePosition, int minRange, int maxRange, int count) {
		// A failed point still counts, so the loop ends even where no point in range can be found.
		while (count > 0) {
			yield return StartCoroutine (FindInstantiatePoint (instantiatePosition, minRange, maxRange));

			if (!weaponsAndItemsDepot) {
				weaponsAndItemsDepot = GameObject.FindWithTag ("WeaponsAndItemsDepot").GetComponent<WeaponsAndItemsDepot> ();
			}

			if (!IsOutRange (instantiatePoint)) {
				GameObject item = weaponsAndItemsDepot.GetHeart ();
				item.GetComponent<GameItem>().Initialized ();
				Vector3 position = instantiatePoint;
				position.y = 200;
				item.transform.position = position;
			}
			count--;
		}
	}

	IEnumerator FindInstantiatePoint (Vector3 originPosition, int minRange, int maxRange) {
		Vector3 randomPosition = Vector3.zero;
		bool finish = false;
		int failCount = 0;
		while (!finish) {
			randomPosition = MyRandom.BetweenTwoSpheresRandomPoint2D (minRange, maxRange) + originPosition;
			if (!IsOutRange (randomPosition)) {
				finish = true;
			} else {
				failCount++;
				// Gives up after ten out-of-range tries, so a centre far outside the bounds cannot
				// loop forever; each try waits one frame.
				if (failCount >= 10) {
					break;
				}
			}
			yield return null;
		}
		
		// Written even when the search fails, so callers check it again with IsOutRange.
		instantiatePoint = randomPosition;
	}

	/// <summary>
	/// Example with the default bounds: (50, 0, 1000) has x below 100 and is out; (100, 0, 2900)
	/// sits on both edges and is in.
	/// </summary>
	bool IsOutRange (Vector3 position) {
		if (position.x < instantiateRangeX.x || position.x > instantiateRangeX.y) {
			return true;
		}
		if (position.z < instantiateRangeZ.x || position.z > instantiateRangeZ.y) {
			return true;
		}

		return false;
	}
}
