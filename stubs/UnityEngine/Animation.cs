// Plain stand-in for the game engine (the UnityEngine 4.x API), so that the game's scripts
// build and run under a host loop; not the engine itself. Legacy animation and audio keep
// time only: nothing is animated on screen and no sound is made.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float speed = 1f;
		public float time;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 1f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, ICopied
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		void ICopied.Copied()
		{
			Dictionary<string, AnimationState> old = states;
			states = new Dictionary<string, AnimationState>();
			foreach (AnimationState s in old.Values) AddClip(s.clip, s.name).wrapMode = s.wrapMode;
		}

		public AnimationState AddClip(AnimationClip c, string name)
		{
			AnimationState s = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode };
			states[name] = s;
			return s;
		}

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public AnimationClip GetClip(string name) { return this[name]?.clip; }
		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in states.Values) if (o != s) o.enabled = false;
			if (!s.enabled && s.time >= s.length) s.time = 0;
			s.enabled = true;
			return true;
		}

		/// <summary>
		/// CrossFade here switches to the clip at once, with no blend, unlike Unity, which fades
		/// between the clips over a fade time.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } }

		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Values.ToArray())
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && s.time >= s.length)
				{
					s.time = s.length;
					s.enabled = false;
				}
			}
		}
	}

	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop;
		float played = -1;

		public bool isPlaying { get { return played >= 0; } }
		public void Play() { played = 0; }
		public void Stop() { played = -1; }
		/// <summary>
		/// Pause here drops the playback position just as Stop does, unlike Unity, which keeps it.
		/// </summary>
		public void Pause() { played = -1; }

		internal void Advance(float dt)
		{
			if (played < 0) return;
			played += dt;
			if (!loop && played >= (clip == null ? 0 : clip.length)) played = -1;
		}
	}
}
