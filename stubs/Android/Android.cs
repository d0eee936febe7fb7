// Stand-in for the device's Java side: the Android classes the game reaches through AndroidJavaObject, reading packaged assets from a folder.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;

namespace com.unity3d.player {

	public class UnityPlayer {

		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}

namespace android.app {

	public class Activity {

		private android.content.res.AssetManager m_assets = new android.content.res.AssetManager();

		public android.content.res.AssetManager getAssets()
		{
			return m_assets;
		}
	}
}

namespace android.content.res {

	public class AssetManager {

		// The folder holding the game's packaged assets; the host sets it.
		public static string s_folder;

		public AssetFileDescriptor openFd(string fileName)
		{
			string path = s_folder == null ? null : Path.Combine(s_folder, fileName);

			if(path == null || !File.Exists(path)) throw new FileNotFoundException(fileName, path);

			return new AssetFileDescriptor(new java.io.FileDescriptor(path), new FileInfo(path).Length);
		}
	}

	public class AssetFileDescriptor {

		private java.io.FileDescriptor m_fd;
		private long m_length;

		internal AssetFileDescriptor(java.io.FileDescriptor fd, long length)
		{
			m_fd = fd;
			m_length = length;
		}

		public java.io.FileDescriptor getFileDescriptor()
		{
			return m_fd;
		}

		public long getStartOffset()
		{
			// Always 0 here, as the asset is a loose file; on Android the offset locates the asset
			// inside the package file.
			return 0;
		}

		public long getLength()
		{
			return m_length;
		}

		public void close()
		{
			// The stand-in's descriptor holds a path, not an open handle, so there is nothing to release.
		}
	}
}

namespace java.io {

	public class FileDescriptor {

		internal string m_path;

		internal FileDescriptor(string path)
		{
			m_path = path;
		}
	}
}

namespace android.media {

	public class SoundPool {

		private Dictionary<int, string> m_sounds = new Dictionary<int, string>();
		private int m_nextSoundId = 1;
		private int m_nextStreamId = 1;

		/// <summary>
		/// The arguments are ignored, so no stream limit is kept, unlike Android's SoundPool.
		/// </summary>
		public SoundPool(int maxStreams, int streamType, int srcQuality)
		{
		}

		public int load(android.content.res.AssetFileDescriptor afd, int priority)
		{
			int soundId = m_nextSoundId++;

			m_sounds.Add(soundId, afd.getFileDescriptor().m_path);

			return soundId;
		}

		public bool unload(int soundId)
		{
			return m_sounds.Remove(soundId);
		}

		public int play(int soundId, float leftVolume, float rightVolume, int priority, int loop, float rate)
		{
			string path;

			if(!m_sounds.TryGetValue(soundId, out path)) return 0;

			Console.WriteLine("sound: " + Path.GetFileName(path) + " (sound pool)");

			return m_nextStreamId++;
		}

		/// <summary>
		/// Does nothing here, while Android's SoundPool halts the stream.
		/// </summary>
		public void stop(int streamId)
		{
		}

		public void release()
		{
			m_sounds.Clear();
		}
	}

	public class MediaPlayer {

		private string m_path;
		private long m_offset;
		private int m_durationMs;
		private bool m_looping;
		private bool m_playing;
		private float m_positionMs;
		private float m_lastTime;

		public void setDataSource(java.io.FileDescriptor fd, long offset, long length)
		{
			m_path = fd.m_path;
			m_offset = offset;
		}

		/// <summary>
		/// Only a WAV file with this header gives a duration here; Android's MediaPlayer reads many
		/// formats.
		/// </summary>
		public void prepare()
		{
			// Canonical 44-byte PCM WAV header: byte rate at offset 28, data size at offset 40.
			byte[] header = new byte[44];

			using(FileStream stream = File.OpenRead(m_path))
			{
				stream.Seek(m_offset, SeekOrigin.Begin);

				if(stream.Read(header, 0, header.Length) < header.Length) throw new IOException("Prepare failed: " + m_path);
			}

			long byteRate = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(header, 28, 4));
			long dataSize = BinaryPrimitives.ReadInt32LittleEndian(new ReadOnlySpan<byte>(header, 40, 4));

			m_durationMs = byteRate > 0 ? (int)(dataSize * 1000 / byteRate) : 0;
			m_positionMs = 0;
		}

		public void setLooping(bool looping)
		{
			Advance();
			m_looping = looping;
		}

		public bool isPlaying()
		{
			Advance();
			return m_playing;
		}

		public void start()
		{
			Advance();

			if(m_playing) return;

			// A finished track starts again from the beginning.
			if(m_positionMs >= m_durationMs) m_positionMs = 0;

			m_playing = true;
			m_lastTime = UnityEngine.Time.time;

			Console.WriteLine("music: " + Path.GetFileName(m_path) + " plays");
		}

		public void pause()
		{
			Advance();
			m_playing = false;
		}

		/// <summary>
		/// Here start may follow stop directly; Android requires prepare again first.
		/// </summary>
		public void stop()
		{
			m_playing = false;
			m_positionMs = 0;
		}

		public void release()
		{
			stop();
			m_path = null;
		}

		public int getDuration()
		{
			return m_durationMs;
		}

		public int getCurrentPosition()
		{
			Advance();
			return (int)Math.Round(m_positionMs);
		}

		public void setVolume(float leftVolume, float rightVolume)
		{
		}

		private void Advance()
		{
			if(!m_playing) return;

			float now = UnityEngine.Time.time;

			m_positionMs += (now - m_lastTime) * 1000.0f;
			m_lastTime = now;

			if(m_positionMs < m_durationMs) return;

			if(m_looping && m_durationMs > 0)
			{
				m_positionMs %= m_durationMs;
			}else{
				m_positionMs = m_durationMs;
				m_playing = false;
			}
		}
	}
}
