/*
 * Plays every child particle system with a start rotation taken from the object's heading on the
 * horizontal plane, and Stop halts them all.
 */
using UnityEngine;

public class FireEffect : MonoBehaviour
{
    public ParticleSystem[] particleSystems;
    public float test;
    public int test2;

    private void Awake()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    public void Play()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {

            float angle = Vector3.Angle(transform.forward, Vector3.forward);

            // The angle alone only spans 0 to 180, so the cross product's y picks the side; it is
            // positive when forward leans toward negative x. Both branches give the heading minus
            // 90 degrees, in radians: facing +x gives 0, facing -x gives 180.
            if (Vector3.Cross(transform.forward, Vector3.forward).y > 0)
            {
                particleSystems[i].startRotation = Mathf.Deg2Rad * (270 - angle);
            }
            else
            {
                particleSystems[i].startRotation = Mathf.Deg2Rad * (270 - (360 - angle));
            }

            particleSystems[i].Play();
        }
    }

    public void Stop()
    {
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Stop();
        }
    }
}
