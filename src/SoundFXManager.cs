using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every sound gets a throwaway AudioSource copy of soundFXObject, placed at the caller's position.
/// </summary>
public class SoundFXManager : MonoBehaviour
{
    public static SoundFXManager instance;
    [SerializeField] private AudioSource soundFXObject;
    private bool isBoulderSoundPlaying = false;
    private AudioSource boulderSound;
    private Coroutine boulderSoundRoutine;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The passed volume is scaled by the saved setting. The object is destroyed after the clip's
    /// length in seconds.
    /// </summary>
    public void PlaySoundFXClip(AudioClip audioClip, Transform spawnTransform, float volume)
    {
        // spawn in gameobject
        AudioSource audioSource = Instantiate(soundFXObject, spawnTransform.position, Quaternion.identity);

        // assign the audioclip
        audioSource.clip = audioClip;

        audioSource.volume = applySoundFXVolume(volume);

        audioSource.Play();

        float clipLength = audioSource.clip.length;

        // destroy the object after it played
        Destroy(audioSource.gameObject, clipLength);
    }

    public void PlayRandomSoundFXClip(AudioClip[] audioClips, Transform spawnTransform, float volume)
    {
        // assign a random index
        int rand = Random.Range(0, audioClips.Length);

        // spawn in gameobject
        AudioSource audioSource = Instantiate(soundFXObject, spawnTransform.position, Quaternion.identity);

        // assign the audioclip
        audioSource.clip = audioClips[rand];

        audioSource.volume = applySoundFXVolume(volume);

        audioSource.Play();

        float clipLength = audioSource.clip.length;

        // destroy the object after it played
        Destroy(audioSource.gameObject, clipLength);
    }

    /// <summary>
    /// Only one boulder sound plays at a time. Calls made while it plays are ignored rather than
    /// queued.
    /// </summary>
    public void PlayBoulderSoundFX(AudioClip audioClip, Transform spawnTransform, float volume)
    {
        if (!isBoulderSoundPlaying)
        {
            isBoulderSoundPlaying = true;
            AudioSource audioSource = Instantiate(soundFXObject, spawnTransform.position, Quaternion.identity);
            audioSource.clip = audioClip;
            audioSource.volume = applySoundFXVolume(volume);
            boulderSound = audioSource;

            audioSource.Play();

            // Get the length of the sound clip
            float clipLength = audioSource.clip.length;
            // The flag is cleared once the clip length has elapsed, which allows the next boulder
            // sound.
            boulderSoundRoutine = StartCoroutine(WaitUntilDelete(clipLength));
        }
    }

    IEnumerator WaitUntilDelete(float clipLength)
    {
        // Wait until the sound has finished playing
        yield return new WaitForSeconds(clipLength);

        // Reset the flag and destroy the AudioSource
        isBoulderSoundPlaying = false;
        if (boulderSound != null)
        {
            Destroy(boulderSound.gameObject);
        }
    }
    /// <summary>
    /// This stops the sound early and cancels the pending coroutine, so it can't end a later
    /// boulder sound.
    /// </summary>
    public void StopBoulderSoundFX()
    {
        if (isBoulderSoundPlaying)
        {
            isBoulderSoundPlaying = false;
            StopCoroutine(boulderSoundRoutine);
            if (boulderSound != null)
            {
                Destroy(boulderSound.gameObject);
            }
        }
    }
    /// <summary>
    /// This multiplies by the saved 0–1 setting, for example 0.8 × 0.5 = 0.4. With no saved key,
    /// the volume passes through unchanged.
    /// </summary>
    public float applySoundFXVolume(float volume)
    {
        // Fetch the Sound FX Volume from PlayerPrefs if available
        if (PlayerPrefs.HasKey("SoundFXVolume"))
        {
            return volume * PlayerPrefs.GetFloat("SoundFXVolume");  // Apply saved volume
        }
        return volume;  // Default volume
    }
}
