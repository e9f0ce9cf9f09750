// Stand-in for the Unity engine: MonoBehaviour, coroutines, Invoke by name, yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, enableSent, started, startPending;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName)
		{
			var r = Engine.CallMessage(this, methodName, null) as IEnumerator;
			return r == null ? null : Engine.StartCoroutine(this, r);
		}
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal double waitUntil;
		internal int waitFrame;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	/// <summary>A scene load: isDone on the frame after LoadSceneAsync.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal int doneFrame;
		internal bool finished;
		public bool isDone => finished;
		/// <summary>
		/// Reports 0.9 until the load finishes and 1 after, with no climb from 0 as in Unity.
		/// </summary>
		public float progress => finished ? 1f : 0.9f;
		public bool allowSceneActivation { get; set; } = true;
	}
}
