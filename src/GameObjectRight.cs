/*
 * Every 10 seconds, after a random start of 1 to 10 seconds, puts the object back at its starting
 * position and rotation and stops its rigidbody, if it has drifted more than 200 units (a squared
 * distance of 40000) from where it started.
 */
using UnityEngine;

public class GameObjectRight : MonoBehaviour {
   public Vector3 originWorldPosition;
   public Vector3 originWorldEulerAngles;
   
	// Use this for initialization
	void Start () {
      originWorldPosition = transform.position;
      originWorldEulerAngles = transform.eulerAngles;

      InvokeRepeating("Right", Random.Range(1f, 10f), 10f);
	}
   
   private void Right() {
      if ((originWorldPosition - transform.position).sqrMagnitude > 40000f) {
         rigidbody.velocity = Vector3.zero;
         rigidbody.angularVelocity = Vector3.zero;
         transform.position = originWorldPosition;
         transform.eulerAngles = originWorldEulerAngles;
      }
   }
}
