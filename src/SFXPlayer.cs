/*
 * Plays one sound-effect clip through an AudioSource it adds to its own object, and limits the
 * volume-only Play to one start per frame.
 */
using UnityEngine;

public class SFXPlayer : MonoBehaviour
{
    private AudioSource m_audioSource;

    private AudioClip m_sfxClip;

    protected int FramePlayCount; //제한된 사운드 재생이라 sfx에만 넣어주자. bgm은 선언할 필요가 없어서.... 

    void Awake()
    {
        m_audioSource = this.gameObject.AddComponent<AudioSource>();
    }

    public AudioClip SfxClip
    {
        get{ return m_sfxClip; }
        set{ m_sfxClip = value; }
    }

    public bool IsPlaying()
    {
        return m_audioSource.isPlaying;
    }

    public void Play(float volume, Vector3 position)
    {
        m_audioSource.volume = volume;
        // Unlike Play(volume), this bypasses the per-frame limit and replaces the source's clip.
        m_audioSource.clip = m_sfxClip;
        m_audioSource.Play();
        this.transform.position = position;
    }
    public void Play(float volume = 1)
    {
        // The counter is cleared in this object's Update, so three calls in one frame play the
        // clip once.
        if (FramePlayCount < 1)
        {
            m_audioSource.PlayOneShot(m_sfxClip, volume);
            FramePlayCount++;
        }
    }
    public void Stop()
    {
        m_audioSource.Stop();
    }

    private void Update()
    {
        FramePlayCount = 0;
    }
}
