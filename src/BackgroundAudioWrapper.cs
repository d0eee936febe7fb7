/*
 * Plays one background track, either through an AndroidMediaPlayer component on devices whose
 * model name contains "kindle fire" or through a Unity AudioSource elsewhere. Initialize chooses
 * the path once, and each later call forwards to the player it chose. Initialize must therefore
 * run before any other method, either from Awake when m_initializeOnAwake is set or by a direct
 * call.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundAudioWrapper : MonoBehaviour {
	///////////////////
	// Config Options
	///////////////////

	public bool m_initializeOnAwake;

	public string m_kindleFireClipName;
	public AudioSource m_audioSource;

	///////////////////
	// Internal Data
	///////////////////

	private bool m_useMediaPlayer;

	private AndroidMediaPlayer m_mediaPlayer; 

	// Use this for initialization
	public virtual void Awake () 
	{
		if(m_initializeOnAwake)
		{
			Initialize(m_audioSource, m_kindleFireClipName);
		}
	}

	public virtual void Initialize(AudioSource audioSource, string filePath)
	{
		if(IsKindleFire())
		{
			m_useMediaPlayer = true;
			// Only the source's loop flag is carried over to the media player.
			InitializeMediaPlayer(filePath, audioSource.loop);
		}else{
			m_useMediaPlayer = false;
			m_audioSource = audioSource;
		}
	}

	public virtual bool IsKindleFire()
	{
		// Lower-casing first makes the match ignore case in the device model.
		return SystemInfo.deviceModel.ToLower().Contains("kindle fire");
	}

	public virtual void InitializeMediaPlayer(string filePath, bool loop)
	{
		m_mediaPlayer = (AndroidMediaPlayer) gameObject.AddComponent(typeof(AndroidMediaPlayer));
		m_mediaPlayer.Initialize(filePath, 2.0f, loop);
	}

	public virtual void SetLooping(bool loop)
	{
		if(m_useMediaPlayer)
		{
			m_mediaPlayer.SetLooping(loop);
		}else{
			// Only the AudioSource path depends on m_audioSource, which is set in Initialize when
			// the device is not matched.
			m_audioSource.loop = loop;
		}
	}

	public virtual bool IsPlaying()
	{
		return (m_useMediaPlayer) ? m_mediaPlayer.IsPlaying() : m_audioSource.isPlaying;
	}

	public virtual void Play()
	{
		if(m_useMediaPlayer)
		{
			m_mediaPlayer.Play();
		}else{
			m_audioSource.Play();
		}
	}

	public virtual void Pause()
	{
		if(m_useMediaPlayer)
		{
			m_mediaPlayer.Pause();
		}else{
			m_audioSource.Pause();
		}
	}

	public virtual float GetClipLength()
	{
		// Seconds on both paths; GetDuration converts the media player's milliseconds.
		return (m_useMediaPlayer) ? m_mediaPlayer.GetDuration() : m_audioSource.clip.length;
	}

	public virtual float GetPlaybackTime()
	{
		return (m_useMediaPlayer) ? m_mediaPlayer.GetCurrentPosition() : m_audioSource.time;
	}

	public virtual float GetVolume()
	{
		return (m_useMediaPlayer) ? m_mediaPlayer.GetVolume() : m_audioSource.volume;
	}

	public virtual void SetVolume(float volume)
	{
		if(m_useMediaPlayer)
		{
			m_mediaPlayer.SetVolume(volume);
		}else{
			m_audioSource.volume = volume;
		}
	}
		
			
}
