/*
 * Spins this object about one local axis at rotateSpeed degrees per second, picking the axis
 * vector once in Start and applying it every frame.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour
{
    public enum Axis { X, Y, Z };
    public float rotateSpeed = 360.0f;
    public Axis axis;

    Transform myTransform;
    Vector3 axisV3;
    // Use this for initialization
    void Start()
    {
        myTransform = transform;
        switch (axis)
        {
            case Axis.X:
                axisV3 = new Vector3(1, 0, 0);
                break;
            case Axis.Y:
                axisV3 = new Vector3(0, 1, 0);
                break;
            case Axis.Z:
                axisV3 = new Vector3(0, 0, 1);
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by Time.deltaTime makes the speed per second, so at 360 one full turn takes one
        // second.
        myTransform.Rotate(axisV3 * Time.deltaTime * rotateSpeed);
    }
}
