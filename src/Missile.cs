/*
 * A pooled missile. Active gives it an id, damage and speed, attaches a pooled smoke trail,
 * launches it along its forward axis and schedules its end after duration seconds. Hitting a car
 * body with a different id, or any collider whose tag is not in the ignore list, ends it early.
 * The end step spawns an area-damage object carrying the damage and id, detaches the trail and
 * returns the missile to its pool.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    public int id;
    
    [SerializeField]
    GameObject areaDamage;

    bool move = false;

    int moveSpeed = 90;
    [SerializeField]
    int duration = 3;

    int damage = 0;

    bool beDestroy = false;
    ParticleControl particleControl;

    [SerializeField]
    AudioClip crashSound;

    public void Active(int id, int damage, int moveSpeed)
    {
        this.id = id;
        this.damage = damage;
        this.moveSpeed = moveSpeed;

        // Reset because the object is reused from a pool; a false flag lets the next end step run.
        beDestroy = false;
        move = true;

        particleControl = GamePool.rocketSmokePool.Spawn(transform.position, transform.rotation).GetComponent<ParticleControl>();
        particleControl.Active(transform);

        rigidbody.velocity = transform.forward * moveSpeed;

        // Cancelling first drops a timer left over from an earlier use of this pooled object.
        CancelInvoke("MissileDestroy");
        Invoke("MissileDestroy", duration);
    }

    void MissileDestroy()
    {
        // Guards against a second run when a trigger hit and the timer both fire.
        if (!beDestroy)
        {
            CancelInvoke("MissileDestroy");
            beDestroy = true;
            GameObject newAreaDamage = Instantiate(areaDamage, transform.position, areaDamage.transform.rotation) as GameObject;
            newAreaDamage.GetComponent<AreaDamage>().Active(damage, this.id);

            particleControl.transform.parent = null;
            particleControl.DelayRecycle();
            GamePool.bullet_J_Pool.Recycle(this.gameObject);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!beDestroy)
        {
            switch (other.tag)
            {
                case "CarBody":
                    Car car = other.attachedRigidbody.GetComponent<Car>();
                    // A car whose id matches the missile's id is passed through, with no sound and
                    // no end.
                    if (id != car.id)
                    {
                        AudioManager.PlayAudioClip_OneShot(crashSound, transform.position, 150f, 1f, 1f);
                        MissileDestroy();
                    }
                    break;
                // These tags never stop the missile; any other tag ends it without the crash
                // sound.
                case "SoundTrigger":
                case "River":
                case "Item":
                case "Grenade":
                case "QiPaoTrigger":
                    break;
                default:
                    MissileDestroy();
                    break;
            }
        }
    }
}
