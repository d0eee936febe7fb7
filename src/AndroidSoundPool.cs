/*
 * Plays short sounds through Android's native SoundPool instead of Unity audio. Initialize creates
 * the pool and loads each asset path, keyed by its file name without extension. Clips are later
 * matched to those keys by clip name, and the result is cached per clip. The play coroutines share
 * a per-frame counter that Update resets, so once five plays have started in a frame the rest wait
 * for later frames. Play tracks each source's stream ID until the clip length elapses or Stop is
 * called, which is what IsPlaying reports, and OnDestroy unloads the sounds and releases the pool.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class AndroidSoundPool : MonoBehaviour {

	 /// <summary>
	 /// Native handle set in Initialize and released and cleared in OnDestroy, so every call on it
	 /// must come between those two.
	 /// </summary>
	 private AndroidJavaObject m_soundPool;

	/// <summary>
	/// Sound IDs returned by SoundPool.load, keyed by file name without extension; a clip's name
	/// must equal one of these keys to be playable.
	/// </summary>
	private Dictionary<string, int> m_soundIndices;

	private string[] m_filePaths;

	private Dictionary<AudioClip, int> m_clipToSoundId;
	private Dictionary<AudioSource, int> m_sourceToStreamId;

	/// <summary>
	/// Count of Play calls per source; Play compares it after its wait to tell whether a newer Play
	/// of the same source has started.
	/// </summary>
	private Dictionary<AudioSource, int> m_playCounts;

	/// <summary>
	/// Plays started since the last Update; once it passes 4, PlayOneShot and Play wait one frame
	/// at a time.
	/// </summary>
	private int m_playsThisFrame;

	public virtual void Initialize(string[] filePaths)
	{
		const int STREAM_MUSIC = 3;
		const int SRC_QUALITY = 0;

		// Allows at most 8 simultaneous streams on the music stream type.
		m_soundPool = new AndroidJavaObject("android.media.SoundPool", new object[] {8, STREAM_MUSIC, SRC_QUALITY});

		m_soundIndices = new Dictionary<string, int>();
		m_clipToSoundId = new Dictionary<AudioClip, int>();
		m_sourceToStreamId = new Dictionary<AudioSource, int>();
		m_playCounts = new Dictionary<AudioSource, int>();

		m_filePaths = filePaths;

		m_playsThisFrame = 0;

		LoadSounds(filePaths);
	}

	public virtual void LoadSounds(string[] filePaths)
	{
		const int PRIORITY_NORMAL = 1;
		
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject assetManager = activity.Call<AndroidJavaObject>("getAssets");

		for(int soundIter = 0; soundIter < filePaths.Length; ++soundIter)
		{
			string filePath = filePaths[soundIter];

			AndroidJavaObject fd = assetManager.Call<AndroidJavaObject>("openFd", filePath);

			// Two paths with the same base name, such as a.wav and a.ogg, make Dictionary.Add
			// throw and end the loop.
			m_soundIndices.Add(System.IO.Path.GetFileNameWithoutExtension(filePath), m_soundPool.Call<int>("load", new object[] {fd, PRIORITY_NORMAL}));

			fd.Call("close");
		}
	}

	public virtual void UnloadSounds()
	{
		foreach(string fileName in m_soundIndices.Keys)
		{
			m_soundPool.Call<bool>("unload", m_soundIndices[fileName]);
		}

		m_soundIndices.Clear();
	}

	public virtual int GetSoundIdForClip(AudioClip audioClip)
	{
		if(m_clipToSoundId.ContainsKey(audioClip))
		{
			return m_clipToSoundId[audioClip];
		}else{
			// A clip whose name matches no loaded file gets -1, and that -1 is cached as well.
			int newSoundId = GetSoundIdForString(audioClip.name);

			m_clipToSoundId.Add(audioClip, newSoundId);

			return newSoundId;
		}
	}

	public virtual IEnumerator PlayOneShot(AudioClip audioClip, float volume, int priority)
	{
		while(m_playsThisFrame > 4) yield return null;

		m_soundPool.Call<int>("play", new object[] {GetSoundIdForClip(audioClip), volume, volume, priority, 0, 1.0f});

		++m_playsThisFrame;
	}

	public virtual IEnumerator Play(AudioSource audioSource, float volume, int priority)
	{
		if(m_sourceToStreamId.ContainsKey(audioSource)) yield break;

		if(m_playsThisFrame > 4)
		{
			while(m_playsThisFrame > 4) yield return null;

			// Checked again because another Play for this source may have started while this one
			// waited.
			if(m_sourceToStreamId.ContainsKey(audioSource)) yield break;
		}

		int streamId = m_soundPool.Call<int>("play", new object[] {GetSoundIdForClip(audioSource.clip), volume, volume, priority, (audioSource.loop) ? -1 : 0, 1.0f});

		m_sourceToStreamId.Add(audioSource, streamId);

		++m_playsThisFrame;

		int currentPlayCount = IncrementPlayCount(audioSource);

		// A looping stream never ends on its own, so it stays tracked until Stop.
		if(audioSource.loop) yield break;

		// WaitForSeconds uses scaled time, so a 2 s clip at timeScale 0.5 waits 1 scaled second,
		// which is 2 real seconds, as long as timeScale stays the same.
		yield return new WaitForSeconds(audioSource.clip.length * Time.timeScale);

		// Example: Play (count 1), then Stop, then Play again (count 2); when the first wait ends
		// it sees 2, not 1, and leaves the newer stream tracked.
		if(currentPlayCount == GetPlayCount(audioSource))
		{
			if(m_sourceToStreamId.ContainsKey(audioSource)) m_sourceToStreamId.Remove(audioSource);
		}
	}

	public virtual void Stop(AudioSource audioSource)
	{
		if(!m_sourceToStreamId.ContainsKey(audioSource)) return;

		int streamId = m_sourceToStreamId[audioSource];

		m_soundPool.Call("stop", streamId);

		m_sourceToStreamId.Remove(audioSource);
	}

	public virtual bool IsPlaying(AudioSource audioSource)
	{
		return m_sourceToStreamId.ContainsKey(audioSource);
	}

	public virtual int GetSoundIdForString(string fileName)
	{
		return m_soundIndices.ContainsKey(fileName) ? m_soundIndices[fileName] : -1;
	}

	public virtual int GetPlayCount(AudioSource audioSource)
	{
		return m_playCounts.ContainsKey(audioSource) ? m_playCounts[audioSource] : 0;
	}

	public virtual int IncrementPlayCount(AudioSource audioSource)
	{
		if(!m_playCounts.ContainsKey(audioSource))
		{
			m_playCounts.Add(audioSource, 1);

			return 1;
		}else{
			int playCount = m_playCounts[audioSource];
			m_playCounts[audioSource] = ++playCount;
			return playCount;
		}
	}

	public virtual void Update()
	{
		// Runs each frame and reopens the play budget for coroutines waiting in PlayOneShot and
		// Play.
		m_playsThisFrame = 0;
	}

	public virtual void OnDestroy()
	{
		UnloadSounds();

		m_soundPool.Call("release");

		m_soundPool = null;
	}
}
