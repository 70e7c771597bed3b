/*
 * Plays turbo visuals and sound. Play lengthens particle lifetime, plays a start one-shot and
 * starts a looping sound; Stop shortens the lifetime and fades that loop out.
 */
using UnityEngine;

public class TurboEffect : MonoBehaviour 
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

    private int level;

    private bool isPlaying;

    public void Play() 
    {
        PlayTurboPowerUp();

        PlayStartTurboSound();
        PlayTurboSound();
    }

    public void Stop() 
    {
        PlayTurboPowerDown();
        StopTurboSound();
    }

    private void PlayTurboPowerUp()
    {
        for (int i = 0; i < turboParticles.Length; i++)
        {
            // This affects newly emitted particles: 0.5 s during turbo against 0.1 s after Stop.
            turboParticles[i].startLifetime = 0.5f;
        }
    }

    private void PlayTurboPowerDown()
    {
        for (int i = 0; i < turboParticles.Length; i++)
        {
            turboParticles[i].startLifetime = 0.1f;
        }
    }

    private void PlayStartTurboSound()
    {
        AudioManager.PlayAudioClip_OneShotAsChild(turboStartSound, transform, 1, 0.5f, 1);
    }

    private void PlayTurboSound()
    {
        // The loop is created only when the field holds none, so repeated Play calls do not start
        // a second loop.
        if (!turboAudioController)
        {
            turboAudioController = AudioManager.PlayAudioClip_LoopAsChild(turboSound, transform, 1, 0.5f, 1).gameObject.AddComponent<AudioController>();
            turboAudioController.VolumeUpToMax(0.5f);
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

    private void ResetLevel()
    {
        level = 0;
    }
}
