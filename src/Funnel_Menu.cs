/*
 * Moves a single menu funnel onto its assigned slot and gives its model a slow wandering drift.
 */
using UnityEngine;

public class Funnel_Menu : MonoBehaviour {
	private int index;

    private Transform myTransform;
    private Rigidbody myRigidbody;
	public Vector2 randomPositionOffset;

	public Vector3 modelMovePosition;
	public Transform model;

	public Vector3 planeEulerAngles;
    public float acceleration = 1f;
    public float maxSpeed = 1f;
	public float rotateSpeed = 10f;
	public float modelMoveSpeed = 10f;


    private void Awake()
    {
		myTransform = transform;
        myRigidbody = rigidbody;

		// A random first delay between 0 and 2.1 seconds keeps funnels from picking new offsets in
		// step; after that, each funnel picks a new one every 2 seconds.
		InvokeRepeating("RandomPositionOffset",Random.Range(0f, 2.1f),2f);
    }

    private void RandomPositionOffset()
    {
        randomPositionOffset = Random.insideUnitCircle * 0.5f;
    }


    public void UpdateFunnel(Transform target , Transform target_LookAtPoint, Vector3 planeTransformEulerAngles , float acceleration , float maxSpeed)
    {
			myTransform.position = target.position;
			ModelMove ();
			myTransform.eulerAngles = planeTransformEulerAngles;
    }

	private void ModelMove()
	{
		// The 2D offset, up to 0.5 in radius, is laid flat on the local x-z plane and eased toward
		// each frame.
		modelMovePosition.x = randomPositionOffset.x;
		modelMovePosition.y = 0f;
		modelMovePosition.z = randomPositionOffset.y;

		model.localPosition = Vector3.Lerp(model.localPosition, modelMovePosition, Time.deltaTime * modelMoveSpeed);
	}
   
}
