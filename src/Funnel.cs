/*
 * Holds an object on a moving point while its model drifts toward a random offset and the object
 * faces ahead of a look-at transform. A new offset is drawn from the unit circle every 2 seconds,
 * and UpdateFunnel must be called each frame to move the object.
 */
using UnityEngine;

public class Funnel : MonoBehaviour
{
    Transform myTransform;
    Rigidbody myRigidbody;
    public Vector2 randomPositionOffset;

    public Transform model;
    public Vector3 modelMovePosition;

    public float acceleration = 1;
    public float maxSpeed = 1;
    public float rotateSpeed = 10;
    public float modelMoveSpeed = 10;

    private void Awake()
    {
        myTransform = transform;
        myRigidbody = rigidbody;

        // The first offset is drawn after 2 seconds, and until then it is zero.
        InvokeRepeating("RandomPositionOffset", 2f, 2f);
    }

    private void RandomPositionOffset()
    {
        randomPositionOffset = Random.insideUnitCircle;
    }

    public void UpdateFunnel(Transform target, Transform target_LookAtPoint, Transform planeTransform, float acceleration, float maxSpeed)
    {
        myTransform.position = target.position;

        ModelMove();

        // Faces a point 40 units ahead along the look-at transform's forward.
        myTransform.LookAt(target_LookAtPoint.position + target_LookAtPoint.forward * 40);

    }

    private void ModelMove()
    {
        modelMovePosition.x = randomPositionOffset.x;
        modelMovePosition.y = 0;
        modelMovePosition.z = randomPositionOffset.y;
        // The circle's x and y become local x and z. Lerp by deltaTime times speed eases the model
        // toward that point: speed 10 at 60 fps covers about a sixth of the remaining gap per
        // frame. Values above 1 are clamped, so the model snaps there.
        model.localPosition = Vector3.Lerp(model.localPosition, modelMovePosition, Time.deltaTime * modelMoveSpeed);

    }
}
