using UnityEngine;

[System.Serializable]
public class AudioWrapper : MonoBehaviour {

	///////////////////
	// Config Options
	///////////////////

	public bool m_initializeOnAwake;

	public string[] m_kindleFireClipNames;
	///////////////////
	// Internal Data
	///////////////////

	private bool m_useSoundPool;

	private AndroidSoundPool m_soundPool; 

	// Use this for initialization
	public virtual void Awake () 
	{
		if(m_initializeOnAwake)
		{
			Initialize(m_kindleFireClipNames);
		}
	}

	/// <summary>
	/// Only devices matched by IsKindleFire use the sound pool; all others fall back to the
	/// AudioSource.
	/// </summary>
	public virtual void Initialize(string[] filePaths)
	{
		if(IsKindleFire())
		{
			m_useSoundPool = true;
			InitializeSoundPool(filePaths);
		}else{
		    m_useSoundPool = false;
		}
	}

	public virtual void InitializeSoundPool(string[] filePaths)
	{
		// The pool component lives on this same GameObject, so its coroutines run here too.
		m_soundPool = (AndroidSoundPool) gameObject.AddComponent(typeof(AndroidSoundPool));
		m_soundPool.Initialize(filePaths);

	}

	public virtual bool IsKindleFire()
	{
		// Case-insensitive match on the model string.
		return SystemInfo.deviceModel.ToLower().Contains("kindle fire");
	}

	public virtual void PlayOneShot(AudioSource audioSource, AudioClip audioClip)
	{
		if(m_useSoundPool)
		{
			// Volume 1 and priority 0 are fixed for every sound played through the pool.
			StartCoroutine(m_soundPool.PlayOneShot(audioClip, 1.0f, 0));
		}else{
			audioSource.PlayOneShot(audioClip);
		}
	}

	public virtual void Play(AudioSource audioSource)
	{
		if(m_useSoundPool)
		{
			StartCoroutine(m_soundPool.Play(audioSource, 1.0f, 0));

		}else{
			audioSource.Play();
		}
	}

	public virtual void Stop(AudioSource audioSource)
	{
		if(m_useSoundPool)
		{
			m_soundPool.Stop(audioSource);
		}else{
			audioSource.Stop();
		}
	}

	public virtual bool IsPlaying(AudioSource audioSource)
	{
		// On the pool path this reports tracking state, which ends after the clip length (for a
		// looping source, never) or Stop, not the native stream state.
		return (m_useSoundPool) ? m_soundPool.IsPlaying(audioSource) : audioSource.isPlaying;

	}
}
