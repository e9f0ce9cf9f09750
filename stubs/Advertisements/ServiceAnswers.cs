// Part of the service stand-ins (ads, offer wall): runs their answers on a later frame of the engine stand-in,
// as the real services answer asynchronously. Its object outlives scene loads; Engine.Reset drops it and the
// next answer makes a new one.
using System;
using System.Collections;
using UnityEngine;

class ServiceAnswers : MonoBehaviour
{
	static ServiceAnswers runner;

	public static void Later(Action answer)
	{
		if (runner == null)
		{
			runner = new GameObject("ServiceAnswers").AddComponent<ServiceAnswers>();
			DontDestroyOnLoad(runner.gameObject);
		}
		runner.StartCoroutine(Answer(answer));
	}

	static IEnumerator Answer(Action answer)
	{
		yield return null;
		answer();
	}
}
