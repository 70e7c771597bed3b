/*
 * Drives turbo particles and sound from two public flags. Update reads ignition_On and powerUp_On
 * every frame and forwards them. isIgnition and isPowerUp record the state already applied, so
 * particles start or stop and sounds fire only when a flag changes.
 */
using UnityEngine;

public class TurboEffect_Menu : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem[] turboParticles;

    [SerializeField]
    private AudioClip[] turboSounds;
    [SerializeField]
    private AudioClip turboStartSound;
    [SerializeField]
    private AudioClip turboSound;
    [SerializeField]
    private AudioClip turboStopSound;

    private AudioController turboAudioController;

    public bool ignition_On;
    public bool isIgnition;

    public bool powerUp_On;
    public bool isPowerUp;

    /// <summary>
    /// Toggles only the particles; the GameObject itself stays active.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            // The guard means a repeated call with the same value does nothing, and particles play
            // once per change from off to on.
            if (!isIgnition)
            {
                isIgnition = true;
                for (int i = 0; i < turboParticles.Length; i++)
                {
                    turboParticles[i].Play();
                }
            }
        }
        else
        {

            if (isIgnition)
            {
                isIgnition = false;
                for (int i = 0; i < turboParticles.Length; i++)
                {
                    turboParticles[i].Stop();
                }
            }
        }

    }


    void Update()
    {
        // Because the flags are reapplied every frame, an outside call to SetActive or PlayPowerUp
        // is undone on the next frame unless the flags agree with it.
        if (ignition_On)
            SetActive(true);
        else
            SetActive(false);

        if (powerUp_On)
            PlayPowerUp();
        else
            StopPowerUp();
    }



    public void PlayPowerUp()
    {
        // The start sound and loop begin only when the power-up state changes from off to on.
        if (!isPowerUp)
        {
            isPowerUp = true;

            PlayTurboPowerUp();

            PlayStartTurboSound();
            PlayTurboSound();
        }

    }

    public void StopPowerUp()
    {
        if (isPowerUp)
        {
            isPowerUp = false;

            PlayTurboPowerDown();
            StopTurboSound();
        }

    }

    private void PlayTurboPowerUp()
    {
        for (int i = 0; i < turboParticles.Length; i++)
        {
            turboParticles[i].startLifetime = 0.5f;
        }
    }

    private void PlayTurboPowerDown()
    {
        for (int i = 0; i < turboParticles.Length; i++)
        {
            // The power-down lifetime here is 0.15 s, against 0.1 s in TurboEffect.
            turboParticles[i].startLifetime = 0.15f;
        }
    }

    private void PlayStartTurboSound()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(turboStartSound, transform, 1, 0.5f, 1);
    }

    private void PlayTurboSound()
    {
        if (!turboAudioController)
        {
            turboAudioController = AudioManager.PlayAudioClip_LoopAsChild(turboSound, transform, 0, 0.5f, 1).gameObject.AddComponent<AudioController>();
            turboAudioController.VolumeUpToMax(1f);
        }
    }

    private void StopTurboSound()
    {
        if (turboAudioController)
        {
            turboAudioController.VolumeDownToMin(0, true);
        }
    }

    private void PlayStopTurboSound()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(turboStopSound, transform, 1, 0.25f, 1);
    }
}
