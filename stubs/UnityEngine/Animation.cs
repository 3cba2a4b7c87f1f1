// Stand-in for the Unity engine, written from the game scripts' calls: not the engine.
// Named clips that play for their length with Time.deltaTime, fire their events and start the
// clip queued after them; no bones are moved.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent animationEvent)
		{
			events.Add(animationEvent);
		}
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		internal bool queued;
		internal readonly List<Transform> mixingTransforms = new List<Transform>();

		public string name;
		public float time;
		public int layer;

		public float length
		{
			get { return clip.length; }
		}

		public void AddMixingTransform(Transform mix)
		{
			mixingTransforms.Add(mix);
		}
	}

	public class Animation : Behaviour
	{
		private List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name]
		{
			get { return states.FirstOrDefault(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Any(s => s.playing); }
		}

		/// <summary>The clips playing now, for the host's show (not the engine's API).</summary>
		internal string Playing
		{
			get { return string.Join("+", states.Where(s => s.playing).Select(s => s.name)); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { clip = clip, name = newName });
		}

		public bool Play()
		{
			return states.Count > 0 && Play(states[0].name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				return false;
			}
			foreach (AnimationState other in states.Where(s => s.layer == state.layer && s != state))
			{
				other.playing = false;
				other.queued = false;
			}
			Begin(state);
			return true;
		}

		public bool CrossFade(string animation)
		{
			// Unity fades over a time; this stub switches at once, the same as Play.
			return Play(animation);
		}

		public void Blend(string animation)
		{
			Begin(this[animation]);
		}

		public AnimationState PlayQueued(string animation)
		{
			AnimationState state = this[animation];
			if (states.Any(s => s.playing && s.layer == state.layer))
			{
				state.queued = true;
			}
			else
			{
				Begin(state);
			}
			return state;
		}

		public void Stop()
		{
			states.ForEach(Halt);
		}

		public void Stop(string animation)
		{
			Halt(this[animation]);
		}

		private static void Begin(AnimationState state)
		{
			if (state.time >= state.length)
			{
				state.time = 0;
			}
			state.playing = true;
			state.queued = false;
		}

		private static void Halt(AnimationState state)
		{
			state.playing = false;
			state.queued = false;
			state.time = 0;
		}

		/// <summary>Moves the playing clips on (called by the engine's frame).</summary>
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in states.Where(s => s.playing).ToList())
			{
				float from = state.time;
				state.time = System.Math.Min(from + deltaTime, state.length);
				if (state.time >= state.length)
				{
					state.playing = false;
					AnimationState next = states.FirstOrDefault(s => s.queued && s.layer == state.layer);
					if (next != null && !states.Any(s => s.playing && s.layer == state.layer))
					{
						next.time = 0;
						Begin(next);
					}
				}
				foreach (AnimationEvent animationEvent in state.clip.events.Where(e => e.time > from && e.time <= state.time))
				{
					gameObject.SendMessage(animationEvent.functionName);
				}
			}
		}

		/// <summary>A copy has clips of its own (for Instantiate).</summary>
		internal void CopyStates()
		{
			states = states.Select(s => new AnimationState { clip = s.clip, name = s.name, layer = s.layer }).ToList();
		}
	}
}
