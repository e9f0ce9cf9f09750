/*
 * Hands out AudioSources from pooled prefab instances in two modes. In one, the pool object goes
 * back to ObjectPool automatically after a wait. In the other, it stays in a tracked list until it
 * is released individually or in bulk, and it can be found by clip. AfterLoadingField must run
 * before GetNewAudioSource or any release or lookup, because it creates that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPoolManager : MonoBehaviour {

    public GameObject audioSourcePrefab;

    public static AudioPoolManager instance;

    private List<AudioSource> futureReleaseAudioSources;
    
    public void AfterLoadingField () {
        futureReleaseAudioSources = new List<AudioSource>();
    }

    public AudioSource GetAndReleaseNewAudioSource(float coroutineWaitSeconds) {
        GameObject source = ObjectPool.instance.GetObject(audioSourcePrefab);
        StartCoroutine(ReleaseAudioSource(source, coroutineWaitSeconds));
        return source.GetComponent<AudioSource>();
    }

    public AudioSource GetNewAudioSource() {
        GameObject source = ObjectPool.instance.GetObject(audioSourcePrefab);
        futureReleaseAudioSources.Add(source.GetComponent<AudioSource>());
        return source.GetComponent<AudioSource>();
    }

    IEnumerator ReleaseAudioSource(GameObject source, float coroutineWaitSeconds) {
        // Adds one extra second beyond the requested wait, so a 2 s request is released after 3 s.
        yield return new WaitForSeconds(coroutineWaitSeconds + 1);
        ObjectPool.instance.ReleaseObject(source);
    }

    public void ReleaseAllOldAudioSources() {
        foreach(var source in futureReleaseAudioSources) {
            ObjectPool.instance.ReleaseObject(source.gameObject);
        }
        futureReleaseAudioSources.Clear();
    }

    public void ReleaseOldAudioSource(AudioSource source) {
        // Remove does nothing for an untracked source, but the object is still returned to the
        // pool.
        futureReleaseAudioSources.Remove(source);
        ObjectPool.instance.ReleaseObject(source.gameObject);
    }

    public List<AudioSource> GetAudioSourcesFromClip(AudioClip clip) {
        return futureReleaseAudioSources.FindAll(source => source.clip == clip);
    }
}
