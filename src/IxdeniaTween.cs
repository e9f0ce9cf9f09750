using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens: IxdeniaTween.use(target) starts a sequence of steps (moveTo, valueTo, call) that run
/// one after another, each frame, through the IxdeniaTweenSurrogate. A finished or destroyed
/// sequence leaves the surrogate.
/// </summary>
public static class IxdeniaTween
{
	private static IxdeniaTweenSurrogate surrogate;

	public static ZTweenSequence use(GameObject target)
	{
		return new ZTweenSequence(target, null, null);
	}

	public static ZTweenSequence use(Func<float> getter, Action<float> setter)
	{
		return new ZTweenSequence(null, getter, setter);
	}

	/// <summary>
	/// Made on first use (again after the old one is destroyed); it keeps itself across scenes.
	/// </summary>
	private static IxdeniaTweenSurrogate GetSurrogate()
	{
		if (surrogate == null)
		{
			surrogate = new GameObject("IxdeniaTweenSurrogate").AddComponent<IxdeniaTweenSurrogate>();
		}
		return surrogate;
	}

	public class ZTweenSequence
	{
		private class Step
		{
			public Vector3 position;
			public float value;
			public float duration;
			public Func<float, float> ease;
			public Action action;
		}

		private GameObject target;
		private Func<float> getter;
		private Action<float> setter;
		private Queue<Step> steps = new Queue<Step>();
		private float elapsed;
		private Vector3 startPosition;
		private float startValue;
		private IxdeniaTweenSurrogate runner;

		public ZTweenSequence(GameObject target, Func<float> getter, Action<float> setter)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			runner = GetSurrogate();
			runner.add(this);
		}

		/// <summary>
		/// Moves the target's world position to the given one.
		/// </summary>
		public ZTweenSequence moveTo(Vector3 position, float duration, Func<float, float> ease)
		{
			steps.Enqueue(new Step { position = position, duration = duration, ease = ease });
			return this;
		}

		/// <summary>
		/// Takes the value of the getter to the given one through the setter.
		/// </summary>
		public ZTweenSequence valueTo(float value, float duration, Func<float, float> ease)
		{
			steps.Enqueue(new Step { value = value, duration = duration, ease = ease });
			return this;
		}

		public ZTweenSequence call(Action action)
		{
			steps.Enqueue(new Step { action = action });
			return this;
		}

		/// <summary>
		/// Stops the sequence where it is; harmless on a finished or destroyed one.
		/// </summary>
		public void destroy()
		{
			steps.Clear();
			if (runner != null)
			{
				runner.remove(this);
				runner = null;
			}
		}

		/// <summary>
		/// Runs the current step on by this frame's time; a step that ends lets the next begin
		/// in the same frame (calls run at once).
		/// </summary>
		internal void update()
		{
			while (steps.Count > 0)
			{
				Step step = steps.Peek();
				if (step.action != null)
				{
					steps.Dequeue();
					step.action();
					continue;
				}
				if (elapsed == 0)
				{
					if (getter == null)
					{
						startPosition = target.transform.position;
					}
					else
					{
						startValue = getter();
					}
				}
				elapsed += Time.deltaTime;
				float t = step.duration > 0 ? Mathf.Clamp01(elapsed / step.duration) : 1f;
				float eased = step.ease(t);
				if (getter == null)
				{
					target.transform.position = startPosition + (step.position - startPosition) * eased;
				}
				else
				{
					setter(startValue + (step.value - startValue) * eased);
				}
				if (t < 1f)
				{
					return;
				}
				steps.Dequeue();
				elapsed = 0;
			}
			destroy();
		}
	}
}
