using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base of the project's behaviours: showing and hiding, child lookups by path relative to this
/// object ("" is the object itself), buttons, texts, prefabs, and Invoke/InvokeRepeating taking a
/// delegate. Delegate invokes run like Unity's: on while the object is hidden, over once it is
/// destroyed.
/// </summary>
public class IxdeniaBehaviour : MonoBehaviour
{
	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}

	public bool IsOn()
	{
		return gameObject.activeSelf;
	}

	public Transform Find(string path)
	{
		return path == string.Empty ? transform : transform.Find(path);
	}

	public GameObject FindGameObject(string path)
	{
		return Find(path).gameObject;
	}

	public IxdeniaButton GetButton(string path)
	{
		return Find(path).GetComponent<IxdeniaButton>();
	}

	public Text GetText(string path)
	{
		return Find(path).GetComponent<Text>();
	}

	/// <summary>
	/// Null when the child or its TextMeshPro is absent, so callers can fall back to a Text.
	/// </summary>
	public TextMeshProUGUI GetTextMeshPro(string path)
	{
		Transform child = Find(path);
		return child == null ? null : child.GetComponent<TextMeshProUGUI>();
	}

	public void SetText(string path, string text)
	{
		GetText(path).text = text;
	}

	public void SetTextPro(string path, string text)
	{
		GetTextMeshPro(path).text = text;
	}

	/// <summary>
	/// The TextMeshPro on the child at path or below it.
	/// </summary>
	public void SetTextProInChild(string path, string text)
	{
		Find(path).GetComponentInChildren<TextMeshProUGUI>(true).text = text;
	}

	public void AddButtonClickListener(string path, UnityAction action)
	{
		Find(path).GetComponent<Button>().onClick.AddListener(action);
	}

	public void LockButton(string path)
	{
		GetButton(path).Lock();
	}

	public void UnlockButton(string path)
	{
		GetButton(path).Unlock();
	}

	/// <summary>
	/// Every button under this object, hidden ones included, except the one at exceptPath.
	/// </summary>
	public void LockAllButtons(string exceptPath = null)
	{
		Transform except = exceptPath == null ? null : Find(exceptPath);
		foreach (IxdeniaButton button in GetComponentsInChildren<IxdeniaButton>(true))
		{
			if (button.transform != except && button.name != exceptPath)
			{
				button.Lock();
			}
		}
	}

	public void UnlockAllButtons()
	{
		foreach (IxdeniaButton button in GetComponentsInChildren<IxdeniaButton>(true))
		{
			button.Unlock();
		}
	}

	/// <summary>
	/// A live copy of the PrefabManager prefab of that name, named name + "(Clone)".
	/// </summary>
	public static GameObject InstantiateFromPrefab(string prefabName, Transform parent = null)
	{
		return Instantiate(PrefabManager.instance.GetPrefab(prefabName), parent);
	}

	public void Invoke(Action action, float delay)
	{
		DelegateInvoker.Get().Add(this, action, delay, -1f);
	}

	public void InvokeRepeating(Action action, float delay, float rate)
	{
		DelegateInvoker.Get().Add(this, action, delay, rate);
	}

	/// <summary>
	/// Cancels the pending invokes of an equal delegate (same method and target).
	/// </summary>
	public void CancelInvoke(Action action)
	{
		DelegateInvoker.Get().Cancel(this, action);
	}

	/// <summary>
	/// Cancels every invoke of this behaviour, by name and by delegate.
	/// </summary>
	public new void CancelInvoke()
	{
		base.CancelInvoke();
		DelegateInvoker.Get().Cancel(this, null);
	}

	/// <summary>
	/// Runs the delegate invokes of every behaviour by the game time, on an object of its own.
	/// </summary>
	private class DelegateInvoker : MonoBehaviour
	{
		private class Pending
		{
			public IxdeniaBehaviour owner;
			public Action action;
			public float time;
			public float rate;
		}

		private static DelegateInvoker instance;
		private List<Pending> pendings = new List<Pending>();

		public static DelegateInvoker Get()
		{
			if (instance == null)
			{
				instance = new GameObject("IxdeniaDelegateInvoker").AddComponent<DelegateInvoker>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}

		public void Add(IxdeniaBehaviour owner, Action action, float delay, float rate)
		{
			pendings.Add(new Pending { owner = owner, action = action, time = Time.time + delay, rate = rate });
		}

		public void Cancel(IxdeniaBehaviour owner, Action action)
		{
			pendings.RemoveAll(p => p.owner == owner && (action == null || p.action.Equals(action)));
		}

		void Update()
		{
			// A copy, since actions may add or cancel invokes.
			foreach (Pending pending in pendings.ToArray())
			{
				if (pending.owner == null)
				{
					pendings.Remove(pending);
				}
				else if (Time.time >= pending.time && pendings.Contains(pending))
				{
					if (pending.rate < 0)
					{
						pendings.Remove(pending);
					}
					else
					{
						pending.time += pending.rate;
					}
					pending.action();
				}
			}
		}
	}
}
