/*
 * Plays clips from audio_clip through the required AudioSource, setting pitch, volume and pan
 * level before the clip and loop flag. Check_AudioPlay decides whether to switch to a clip, stop
 * it or restart it, based on the clip already loaded.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class PlayerSound : MonoBehaviour
{

    public AudioClip[] audio_clip;

    public float audio_volume = 1f;

    public float audio_pitch = 1f;

    public PlayerSound()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void SetAudioPlay2(int num, bool loop, int panLevel)
    {
        this.audio.pitch = audio_pitch;
        this.audio.volume = audio_volume;
        this.audio.panLevel = panLevel;
        // num must be a valid index into audio_clip here.
        AudioPlay(audio_clip[num], loop);
    }

    public virtual void SetAudioPlay(int num, bool loop)
    {
        this.audio.pitch = audio_pitch;
        this.audio.volume = 1f;
        this.audio.panLevel = 0;
        // An out-of-range num plays nothing, although pitch, volume and pan level are still set.
        if (audio_clip.Length >= num + 1)
        {
            AudioPlay(audio_clip[num], loop);
        }
    }

    public virtual void AudioPlay(AudioClip clip, bool loop)
    {
        this.audio.clip = clip;
        this.audio.loop = loop;
        this.audio.Play();
    }

    public virtual void AudioStop()
    {
        this.audio.Stop();
    }

    public virtual void Check_AudioPlay(int num, bool loop, bool flag)
    {
        // Clips are compared by name. No clip or a different name starts clip num; with the same
        // clip, a false flag stops it and a true flag restarts it only once it has finished.
        if ((this.audio.clip == null) || (this.audio.clip.name != audio_clip[num].name))
        {
            SetAudioPlay(num, loop);
        }
        else
        {
            if (!flag)
            {
                this.audio.Stop();
            }
            else
            {
                if (!this.audio.isPlaying)
                {
                    SetAudioPlay(num, loop);
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
