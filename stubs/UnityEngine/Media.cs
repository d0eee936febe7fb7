// Stand-in for the Unity engine's audio, animation, particles and renderers; it prints what a person would see or hear.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		bool m_playing, m_paused;
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float time;
		public bool isPlaying { get { return m_playing; } }

		public void Play() {
			if(!m_paused) time = 0;
			m_paused = false;
			m_playing = true;
			Console.WriteLine("sound: " + clip.name + (loop ? " (looping)" : ""));
		}

		public void Pause() {
			m_paused = m_playing;
			m_playing = false;
		}

		public void Stop() {
			m_playing = m_paused = false;
			time = 0;
		}

		public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("sound: " + oneShot.name); }

		internal void Advance() {
			if(!m_playing) return;
			time += Time.deltaTime;
			if(time < clip.length) return;
			if(loop) time -= clip.length;
			else Stop();
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationClip : Object {
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState {
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float time;
		public float speed = 1;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour {
		List<AnimationState> m_states = new List<AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] {
			get { return m_states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip animationClip, string newName) {
			m_states.Add(new AnimationState { clip = animationClip, name = newName });
			if(null == clip) clip = animationClip;
		}

		public bool Play(string name) {
			this[name].enabled = true;
			Console.WriteLine("animation: " + gameObject.name + " plays " + name);
			return true;
		}

		/// <summary>
		/// Plays at once with no blending, unlike Unity, whose CrossFade fades the animation in
		/// over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }

		public void Stop(string name) {
			if(this[name].enabled) Console.WriteLine("animation: " + gameObject.name + " stops " + name);
			this[name].enabled = false;
		}

		/// <summary>
		/// Does nothing here, whereas Unity's Sample applies the current animation state to the
		/// object.
		/// </summary>
		public void Sample() { }

		internal void Advance() {
			foreach(AnimationState s in m_states) {
				if(!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				if(s.time >= s.length && (s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once)) {
					s.enabled = false;
					s.time = 0;
				}
			}
		}
	}

	public class ParticleEmitter : Component {
		public float minSize = 0.1f;
		public float maxSize = 0.1f;
		public Vector3 rndVelocity;
		public void Emit() { Console.WriteLine("particles: burst at " + transform.position); }
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		Material m_material;
		public bool enabled = true;
		/// <summary>
		/// True whenever the renderer is enabled and its object active, unlike Unity, where it is
		/// true only while some camera sees it.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject.active; } }
		public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
	}

	public class MeshRenderer : Renderer { }
}
