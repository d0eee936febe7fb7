/*
 * Plays an audio file from the app's assets through Android's MediaPlayer via JNI, exposing play,
 * pause, volume, looping, duration and position in seconds. Initialize must run first, since every
 * other method calls the Java player it creates; OnDestroy stops and releases it. IsPlaying caches
 * the Java answer for one frame, and OnApplicationPause pauses playback when the app goes to the
 * background and resumes it only if it was playing.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class AndroidMediaPlayer : MonoBehaviour
{
    private AndroidJavaObject m_mediaPlayer;
    private bool m_playOnResume;
    private float m_volume;
    private bool m_cachedIsPlayingValue;
    private bool m_useCachedIsPlayingValue;


    public void Initialize(string fileName, float volumeLevel, bool loop)
    {
        m_playOnResume = false;
        m_useCachedIsPlayingValue = false;

        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject assets = activity.Call<AndroidJavaObject>("getAssets");
        // openFd gives a descriptor for an asset stored inside the package, so setDataSource is
        // given its start offset and length rather than a path; the descriptor is closed right
        // after, before prepare.
        AndroidJavaObject ajoFd = assets.Call<AndroidJavaObject>("openFd", fileName);
        AndroidJavaObject ajoFileDescriptor = ajoFd.Call<AndroidJavaObject>("getFileDescriptor");

        m_mediaPlayer = new AndroidJavaObject("android.media.MediaPlayer");
        m_mediaPlayer.Call("setDataSource",
                           ajoFileDescriptor, ajoFd.Call<long>("getStartOffset"), ajoFd.Call<long>("getLength"));
        ajoFd.Call("close");
        // prepare is synchronous, so the player is ready to start when Initialize returns.
        m_mediaPlayer.Call("prepare");

        SetLooping(loop);
        SetVolume(volumeLevel);
    }

    public void SetLooping(bool loop)
    {
        m_mediaPlayer.Call("setLooping", loop);
    }

    public bool IsPlaying()
    {
        bool playing;

        // The first call in a frame queries Java and starts ResetIsPlaying; later calls in that
        // frame reuse the cached answer until the coroutine clears the flag on the next frame.
        if (m_useCachedIsPlayingValue) // Reset coroutine has not been called since this was last accessed. Use cached value.
            playing = m_cachedIsPlayingValue;
        else // Reset coroutine has been called; safe to query
        {
            m_cachedIsPlayingValue = m_mediaPlayer.Call<bool>("isPlaying");
            m_useCachedIsPlayingValue = true;
            StartCoroutine(ResetIsPlaying());
            playing = m_cachedIsPlayingValue;
        }

        return playing;
    }
    
    IEnumerator ResetIsPlaying() // Coroutine allows new created object to release hold on mutex
    {
        yield return null;
        m_useCachedIsPlayingValue = false;
    }

    public float GetDuration()
    {
        int millisecondsDur = m_mediaPlayer.Call<int>("getDuration");
        // MediaPlayer reports milliseconds; e.g. 90000 becomes 90 seconds.
        return millisecondsDur / 1000.0f;
    }

    public float GetCurrentPosition()
    {
        int msec = m_mediaPlayer.Call<int>("getCurrentPosition");
        return msec / 1000f;
    }

    public void SetVolume(float volume)
    {
        // The same level goes to the left and right channels and is cached, since GetVolume
        // returns the cached value instead of asking Java.
        m_mediaPlayer.Call("setVolume", volume, volume);
        m_volume = volume;
    }

    public float GetVolume()
    {
        return m_volume;
    }

    public void Play()
    {
        m_mediaPlayer.Call("start");
    }

    public void Pause()
    {
        m_mediaPlayer.Call("pause");
    }

    public void OnDestroy()
    {
        m_mediaPlayer.Call("stop");
        m_mediaPlayer.Call("release");
        m_mediaPlayer = null;
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Remembers whether music was playing so resuming restarts only what the pause
            // stopped.
            if (IsPlaying())
            {
                m_mediaPlayer.Call("pause");
                m_playOnResume = true;
            }
            else
                m_playOnResume = false;
        }
        else if (m_playOnResume)
        {
            m_mediaPlayer.Call("start");
        }
    }
}
