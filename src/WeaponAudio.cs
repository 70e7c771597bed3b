/*
 * Plays weapon sounds as one-shot clips attached to this object through AudioManager. Each reload
 * sequence stores a volume, schedules its steps by name with Invoke, and has a Stop method that
 * cancels those names. The parameterless steps all read the shared volume field. Dry-fire sounds
 * are throttled, so rapid calls play at most one every 0.12 seconds.
 */
using UnityEngine;

public class WeaponAudio : MonoBehaviour {
    [SerializeField]
    AudioClip fire;

    [SerializeField]
    AudioClip dryFire;
    
    [SerializeField]
    AudioClip clipOut;
    [SerializeField]
    AudioClip clipIn;
    
    [SerializeField]
    AudioClip slidePull;
    [SerializeField]
    AudioClip slideRelease;

    [SerializeField]
    AudioClip chain;    // 機槍上彈帶子推進的音效

    Transform myTransform;
    /// <summary>
    /// Shared by all scheduled steps, so a second reload started before the first ends also changes
    /// the volume of the first one's remaining steps.
    /// </summary>
    float volume;

    /// <summary>
    /// myTransform stays null until Start, so any sound requested earlier passes a null parent.
    /// </summary>
    void Start() {
        myTransform = transform;
    }
    
    /// <summary>
    /// The fire volume is fixed at 0.8, whatever the volume field holds.
    /// </summary>
    public void PlayFire(float minDistance) {
        AudioManager.PlayAudioClip_OneShotAsChild(fire, myTransform, minDistance:minDistance, volume:0.8f);
    }

    /// <summary>
    /// Reuses the fire clip at a fixed minimum distance of 30.
    /// </summary>
    public void PlayThrowGrenade() {
        AudioManager.PlayAudioClip_OneShotAsChild(fire, myTransform, minDistance: 30f, volume: 0.8f);
    }

    public void PlayPistolReload(float volume) {
        this.volume = volume;

        // A volume of 0 schedules nothing. Invoke does not replace earlier pending calls, so
        // starting the same sequence twice plays each step twice.
        if (volume != 0) {
            // Invoke by name calls the parameterless PlayDryFire and PlaySlideRelease, which use
            // the shared volume.
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1.5f);
            Invoke("PlayClipIn", 2.5f);
            Invoke("PlaySlidePull", 3.5f);
            Invoke("PlaySlideRelease", 4.5f);
        }
    }

    /// <summary>
    /// CancelInvoke by name drops every pending call of that method on this component, including
    /// calls queued by a different reload sequence.
    /// </summary>
    public void StopPistolReload() {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlaySlidePull");
        CancelInvoke("PlaySlideRelease");
    }

    public void PlayMachineGunReload(float volume) {
        this.volume = volume;

        if (volume != 0) {
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1.5f);
            Invoke("PlayClipIn", 3.5f);

            Invoke("PlayChain", 5.5f);

            Invoke("PlaySlidePull", 7.5f);
            Invoke("PlaySlideRelease", 9.5f);
        }
    }

    public void StopMachineGunReload() {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlayChain");
        CancelInvoke("PlaySlidePull");
        CancelInvoke("PlaySlideRelease");
    }

    public void PlayShotgunReload(float volume) {
        this.volume = volume;

        if (volume != 0) {
            Invoke("PlayDryFire", 0.5f);
            Invoke("PlayClipOut", 1f);
            Invoke("PlayClipIn", 2f);
            Invoke("PlaySlideRelease", 3f);
        }
    }

    public void StopShotgunReload() {
        CancelInvoke("PlayDryFire");
        CancelInvoke("PlayClipOut");
        CancelInvoke("PlayClipIn");
        CancelInvoke("PlaySlideRelease");
    }

    public void PlayRPGReload(float volume) {
        this.volume = volume;

        if (volume != 0) {
            // The RPG sequence is a single slide-release sound.
            Invoke("PlaySlideRelease", 0.5f);
        }
    }

    public void StopRPGReload() {
        CancelInvoke("PlaySlideRelease");
    }

    float lastPlayDryFireTime;
    /// <summary>
    /// Scheduled step: passes a minimum distance of 1 and the shared volume to the throttled
    /// overload.
    /// </summary>
    void PlayDryFire() {
        PlayDryFire(1f, volume);
    }

    public void PlayDryFire(float minDistance, float volume) {
        // With the last dry fire at 5.00, a call at 5.10 is skipped and one at 5.13 plays. The
        // field starts at 0, so calls in the first 0.12 seconds of play are skipped too.
        if(Time.time - lastPlayDryFireTime > 0.12f) {
            lastPlayDryFireTime = Time.time;
            AudioManager.PlayAudioClip_OneShotAsChild(dryFire, myTransform, minDistance: minDistance, volume: volume);
        }
    }

    void PlayClipOut() {
        AudioManager.PlayAudioClip_OneShotAsChild(clipOut, myTransform, minDistance:1f, volume:volume);
    }

    void PlayClipIn() {
        AudioManager.PlayAudioClip_OneShotAsChild(clipIn, myTransform, minDistance: 1f, volume: volume);
    }

    void PlaySlidePull() {
        AudioManager.PlayAudioClip_OneShotAsChild(slidePull, myTransform, minDistance: 1f, volume: volume);
    }

    /// <summary>
    /// Both this scheduled step and Weapon's direct call after a reload go through the unthrottled
    /// overload below.
    /// </summary>
    void PlaySlideRelease() {
        PlaySlideRelease(1f, volume);
    }

    public void PlaySlideRelease(float minDistance, float volume) {
        AudioManager.PlayAudioClip_OneShotAsChild(slideRelease, myTransform, minDistance: minDistance, volume: volume);
    }

    void PlayChain() {
        AudioManager.PlayAudioClip_OneShotAsChild(chain, myTransform, minDistance: 1f, volume: volume);
    }
}
