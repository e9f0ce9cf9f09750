// Stand-in for the Unity engine: Animator driven by a small controller description (states, transitions, values, animation events); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The controller description the start code gives an Animator (Unity's asset type name, a made-up content):
	/// <code>
	/// var c = new RuntimeAnimatorController { defaultState = "Closed" };
	/// c.states.Add(new AnimatorState { name = "Closed", anchoredPosition = new Vector2(0, -69.5f), events = { "OnCloseAnimationEnd" } });
	/// c.states.Add(new AnimatorState { name = "Opened", anchoredPosition = new Vector2(0, 105) });
	/// c.states.Add(new AnimatorState { name = "Shot", duration = 0.5f, next = "Idle" });   // leaves by itself after 0.5 s (scaled by speed)
	/// c.transitions.Add(new AnimatorTransition { from = "Closed", trigger = "Open", to = "Opened" });
	/// c.transitions.Add(new AnimatorTransition { from = null, boolName = "IsShooting", boolValue = true, to = "Shot" }); // from null = any state
	/// animator.runtimeAnimatorController = c;
	/// </code>
	/// Entering a state (by a transition, Play, or the default state when the animator wakes) sets its values on the object
	/// (anchoredPosition on a RectTransform, else localPosition xy; localPosition; localScale) and sends each of its events
	/// (method names) to every MonoBehaviour on the animator's object, private methods included. A trigger stays set until a
	/// transition uses it; transitions are checked when a parameter changes and every frame.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public string defaultState;
		public List<AnimatorState> states = new List<AnimatorState>();
		public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
		public AnimatorState GetState(string n) => states.Find(s => s.name == n);
	}

	public class AnimatorState
	{
		public string name;
		public Vector2? anchoredPosition;
		public Vector3? localPosition;
		public Vector3? localScale;
		public List<string> events = new List<string>();
		/// <summary>Seconds (at speed 1) after which the animator moves to `next` by itself; 0 = stays.</summary>
		public float duration;
		public string next;
	}

	public class AnimatorTransition
	{
		/// <summary>null = from any state.</summary>
		public string from;
		public string to;
		public string trigger;
		public string boolName;
		public bool boolValue = true;
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		internal float time;
		public bool IsName(string name) => stateName == name || (stateName != null && stateName.EndsWith("." + name));
		public float normalizedTime => time;
	}

	public sealed class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] string state;
		[NonSerialized] float stateTime;
		[NonSerialized] int lastFrame = -1;
		[NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[NonSerialized] HashSet<string> triggers = new HashSet<string>();
		public float speed { get; set; } = 1f;

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { Tick(); return new AnimatorStateInfo { stateName = state, time = stateTime }; }
		public void SetTrigger(string name) { Tick(); triggers.Add(name); CheckTransitions(); }
		public void SetBool(string name, bool value) { Tick(); bools[name] = value; CheckTransitions(); }
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void Play(string stateName) { Tick(); Enter(stateName); }
		public void Play(string stateName, int layer) => Play(stateName);
		public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);

		// Time passes frame by frame: the animator catches up whenever it is asked, so no message is needed.
		void Tick()
		{
			Check();
			if (state == null && runtimeAnimatorController != null && runtimeAnimatorController.defaultState != null) { lastFrame = Engine.frameCount; Enter(runtimeAnimatorController.defaultState); }
			if (!isActiveAndEnabled) { lastFrame = Engine.frameCount; return; }
			while (lastFrame < Engine.frameCount)
			{
				lastFrame = lastFrame < 0 ? Engine.frameCount : lastFrame + 1;
				stateTime += Engine.FrameTime * speed;
				var s = runtimeAnimatorController?.GetState(state);
				if (s != null && s.duration > 0 && s.next != null && stateTime >= s.duration) Enter(s.next);
				CheckTransitions();
			}
		}

		void CheckTransitions()
		{
			if (runtimeAnimatorController == null) return;
			for (int guard = 0; guard < 8; guard++)
			{
				AnimatorTransition hit = null;
				foreach (var t in runtimeAnimatorController.transitions)
				{
					if (t.from != null && t.from != state) continue;
					if (t.from == null && t.to == state) continue;
					if (t.trigger != null && !triggers.Contains(t.trigger)) continue;
					if (t.boolName != null && GetBool(t.boolName) != t.boolValue) continue;
					if (t.trigger == null && t.boolName == null) continue;
					hit = t; break;
				}
				if (hit == null) return;
				if (hit.trigger != null) triggers.Remove(hit.trigger);
				Enter(hit.to);
			}
		}

		void Enter(string name)
		{
			state = name; stateTime = 0;
			var s = runtimeAnimatorController?.GetState(name);
			if (s == null || go == null) return;
			if (s.anchoredPosition.HasValue) { var p = s.anchoredPosition.Value; transform.localPosition = new Vector3(p.x, p.y, transform.localPosition.z); }
			if (s.localPosition.HasValue) transform.localPosition = s.localPosition.Value;
			if (s.localScale.HasValue) transform.localScale = s.localScale.Value;
			foreach (var e in s.events) foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Engine.CallMessage(mb, e, null);
		}

		internal void FrameTick() => Tick();
	}
}
