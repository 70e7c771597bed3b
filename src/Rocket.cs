/*
 * Moves a pooled rocket. Active stores the owner id, damage and speed, shows the model for the
 * level, sets the velocity and schedules RocketDestroy after duration seconds. OnTriggerEnter
 * damages cars with another id, removes the rocket on most contacts and lets a few tags pass
 * through. RocketDestroy recycles the object into GamePool.bullet_D_Pool once per activation;
 * beDestroy guards this, and Active clears it for the next use.
 */
using UnityEngine;
using System.Timers;

public class Rocket : MonoBehaviour
{
    /// <summary>
    /// Owner id. A car, bullet or rocket with the same id does not stop this rocket.
    /// </summary>
    public int id;
    [SerializeField]
    private int moveSpeed = 90;
    [SerializeField]
    private GameObject areaDamage; 
    [SerializeField]
    private int duration = 3;

    private bool move;

    private int damage;
    private bool beDestroy;
    [SerializeField]
    private AudioClip crashSound;
    
    [SerializeField]
    private GameObject[] bulletTextures;

    public void Active(int id,int damage, int moveSpeed, int lv, int layer)
    {
        this.id = id;
        this.damage = damage;
        this.moveSpeed = moveSpeed;

        SetBulletTexture(lv, layer);
        beDestroy = false;

        move = true;
        this.rigidbody.velocity = transform.forward * moveSpeed;
        // Cancelling first means a recycled rocket does not keep a pending timeout from its
        // previous flight.
        CancelInvoke("RocketDestroy");
        Invoke("RocketDestroy", duration);

    }

    void RocketDestroy()
    {
        if (!beDestroy)
        {
            CancelInvoke("RocketDestroy");
            // Set before recycling so a later trigger or the timed call does nothing until Active
            // runs again.
            beDestroy = true;
            GamePool.bullet_D_Pool.Recycle(this.gameObject);
        }

    }

    void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            switch (other.tag)
            {
                case "CarBody":
                    // The Car is read from the collider's attached rigidbody, so the collider that
                    // was hit can sit on a child object.
                    Car car = other.attachedRigidbody.GetComponent<Car>();
                    if (id != car.id)
                    {
                        car.BeHit(damage, id);
                        AudioManager.PlayAudioClip_OneShot(crashSound, transform.position, 30, 1, 1);
                        RocketDestroy();
                    }
                    break;

                case "Bullet":
                    Bullet bullet= other.GetComponent<Bullet>();
                    if (bullet.id != id)
                    {
                      
                       RocketDestroy();
                    }
                    break;

                case "Rocket":
                    Rocket rocket = other.GetComponent<Rocket>();
                    if (rocket.id != id)
                    {
                        RocketDestroy();
                    }
                    break;

                case "SoundTrigger":
                case "River":
                case "Item":
                case "Grenade":
                case "QiPaoTrigger":
                    break;

                // Any tag not listed removes the rocket without damage or sound.
                default :
                    RocketDestroy();
                    break;
            }
        }
    }

    private void SetBulletTexture(int lv, int layer)
    {
        for (int i = 0; i < bulletTextures.Length; i++)
        {
            // Only the model at index lv - 1 is shown, so lv 2 enables bulletTextures[1]; an lv
            // outside 1..Length leaves every model hidden.
            GameObjectActive(bulletTextures[i], lv - 1 == i);
            bulletTextures[i].layer = layer;
        }
    }
    private void GameObjectActive(GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
