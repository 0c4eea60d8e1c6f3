/*
 * Plays interface sounds through a single AudioSource that Awake adds to this object, after
 * loading three clips from Resources into shared static fields and muting according to the saved
 * sound setting. With one source, each PlaySound call replaces the clip, loop and volume of the
 * previous call.
 */
using UnityEngine;

public class SoundManagerActivity : Activity
{
    protected static Activity _instance = null;
    public static SoundManagerActivity instance { get { return (SoundManagerActivity)getInstanceFromParent("SoundManagerActivity", ref _instance); } }

    public static AudioClip toggle, button, back;

    private AudioSource _audioSource;

    void Awake()
    {
        toggle = Resources.Load<AudioClip>("Sounds/toggle");
        button = Resources.Load<AudioClip>("Sounds/button");
        back = Resources.Load<AudioClip>("Sounds/back");
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.mute = !AppPlayerPrefs.sound;
    }

    public void PlaySound(AudioClip clip, float delay = 0f, bool loop = false, float volume = 1f)
    {
        _audioSource.clip = clip;
        _audioSource.loop = loop;
        _audioSource.volume = volume;
        // A delay of zero or below plays at once.
        if (delay > 0f)
            _audioSource.PlayDelayed(delay);
        else
            _audioSource.Play();
    }

    public void Mute(bool mute)
    {
        _audioSource.mute = mute;
    }
}
