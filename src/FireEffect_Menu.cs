/*
 * Works like FireEffect but measures the angle from world up with no side check, so the start
 * rotation is 270 minus a 0 to 180 angle. A horizontal forward gives 180 degrees.
 */
using UnityEngine;

public class FireEffect_Menu : MonoBehaviour {
    public ParticleSystem[] particleSystems;
    public float test;
    public int test2;

    private void Awake()
    {
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    public void Play()
    {
        for(int i=0;i<particleSystems.Length;i++)
        {

            float angle = Vector3.Angle(transform.forward, Vector3.up);
            particleSystems[i].startRotation = Mathf.Deg2Rad * (270 - angle);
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
