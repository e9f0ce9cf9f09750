using UnityEngine;
using System.Collections.Generic;

// Surrogate object to allow profiling Tween and correcting calling update
// for tween in the correct sequence as other properties in Update
public class IxdeniaTweenSurrogate : MonoBehaviour {
	List<IxdeniaTween.ZTweenSequence> tweenSequences = new List<IxdeniaTween.ZTweenSequence>();
	
	// Use this for initialization
	void Start () {
		// Kept alive across scene loads so that running sequences keep updating.
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		for(int i=0; i < tweenSequences.Count; i++) {
			if (tweenSequences[i] != null) {
				tweenSequences[i].update();
			} else {
				// Nulls left by remove are pruned here. i-- revisits the index the next entry
				// shifted into.
				tweenSequences.RemoveAt(i);
				i--;
			}
		}
	}
	
	internal void add (IxdeniaTween.ZTweenSequence tweenSequence) {
		tweenSequences.Add (tweenSequence);
	}

	internal void remove (IxdeniaTween.ZTweenSequence tweenSequence) {
		// Nulls the slot instead of removing it, so the list does not shift while Update is
		// looping over it. The sequence must be in the list, because an index of -1 throws.
		tweenSequences[tweenSequences.IndexOf(tweenSequence)] = null;
	}
}
