using UnityEngine;

/// <summary>
/// Plays the looping background music and the one-shot sound effects. Clips come from Resources:
/// "Sounds/Music" and "Sounds/" + the sound id.
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private AudioSource musicSource;
    private AudioSource effectSource;

    protected override void Init()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.clip = Resources.Load<AudioClip>("Sounds/Music");
        musicSource.loop = true;
        musicSource.Play();
        effectSource = gameObject.AddComponent<AudioSource>();
    }

    protected override void UnInit()
    {
    }

    public void PlaySound(int id, float volume = 1)
    {
        effectSource.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + id), volume);
    }

    public void ChangeMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }
}
