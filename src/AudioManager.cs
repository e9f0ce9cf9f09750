/*
 * Plays sound effects and music through pooled AudioSources and controls mixer volumes and mute
 * states, through static methods that use the single instance set in Awake. Awake merges the five
 * inspector sound lists and the music list into name-keyed dictionaries, and every play and stop
 * call looks up its clip there. One-shot sounds take a pool source that AudioPoolManager releases
 * by itself after a wait. Looped sounds and music take tracked sources, which are stopped by
 * finding each tracked source whose clip matches. Only one music name is current at a time, and
 * the SFX and music mutes save the mixer level so that unmute can restore it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : IxdeniaBehaviour {

    public AudioMixer audioMixer;

    public AudioMixerGroup sfxOutputGroup;
    public AudioMixerGroup musicOutputGroup;

    public List<SoundEffectItem> weaponShootSounds;
    public List<SoundEffectItem> weaponPlacedSounds;
    public List<SoundEffectItem> explosions;
    public List<SoundEffectItem> otherSfx;
    public List<SoundEffectItem> newFreedomFighter;

    public List<MusicItem> music;

    private Dictionary<SoundEffectName, SoundEffectItem> soundEffectItemsByName;
    private Dictionary<MusicName, MusicItem> musicByName;

    /// <summary>
    /// The five sound lists joined in field order, built in Awake before the lookup dictionary.
    /// </summary>
    private List<SoundEffectItem> soundEffects;
    
    private bool isGameMuted;
    private bool isSFXMuted;
    private bool isMusicMuted;
    /// <summary>
    /// PlaySound returns early while this is null, but the other static methods dereference it
    /// directly, so they need Awake to have run first.
    /// </summary>
    private static AudioManager _instance;

    /// <summary>
    /// Mixer levels in decibels: -80 is the mixer's floor and is used as silence, and 0 is unity
    /// gain.
    /// </summary>
    private const float minVolume = -80f;
    private const float maxVolume = 0f;

    /// <summary>
    /// MuteSFX and MuteMusic save the level here so that unmute restores it. The master mute has no
    /// saved level and always returns to maxVolume.
    /// </summary>
    private float lastSFXVolume;
    private float lastMusicVolume;

    /// <summary>
    /// Static, so it outlives any single instance. It is null until PlayMusic first runs.
    /// </summary>
    private static MusicName? currentMusicName = null;

    void Awake () {
        _instance = this;
        soundEffects = new List<SoundEffectItem>();
        soundEffects.AddRange(weaponShootSounds);
        soundEffects.AddRange(weaponPlacedSounds);
        soundEffects.AddRange(explosions);
        soundEffects.AddRange(otherSfx);
        soundEffects.AddRange(newFreedomFighter);

        soundEffectItemsByName = new Dictionary<SoundEffectName, SoundEffectItem>();
        musicByName = new Dictionary<MusicName, MusicItem>();
        foreach(var item in soundEffects) {
            // Dictionary.Add throws on a repeated key, so the same name appearing in any two lists
            // stops Awake here.
            soundEffectItemsByName.Add(item.name, item);
        }
        foreach (var item in music) {
            musicByName.Add(item.name, item);
        }
    }
    
    void Start () {
        // Starts the storage load, which waits for the end of the frame before asking SettingsMenu
        // to load.
        StartCoroutine("LoadVolumeDataFromStorage");
    }

    void Update() {

    }

    public static void PlaySound(SoundEffectName sound, bool randomPitch = false, float maxRandomPitch = .0f, float delay = 0f, float volume = 1f, bool pauseMusic = false) {
        if(_instance == null) {
            return;
        }
        AudioClip audioClip = GetInstance().GetSoundOfName(sound);
        // The pool releases this source itself after the clip length plus delay, plus its own
        // extra second. With a 2 s clip and a 0.5 s delay, the release comes at 3.5 s. The source
        // is not tracked, so StopSoundsOfType cannot reach it.
        AudioSource source = AudioPoolManager.instance.GetAndReleaseNewAudioSource(audioClip.length + delay);
        source.volume = volume;
        source.outputAudioMixerGroup = GetInstance().sfxOutputGroup;
        // Pitch and loop are reset because pooled sources keep the settings from their last use.
        source.pitch = 1f;
        source.loop = false;
        source.clip = audioClip;
        if (randomPitch) {
            // Pitch only goes up. With maxRandomPitch 0.2 it falls between 1 and 1.2, and the
            // default of 0 keeps it at 1.
            source.pitch = Random.Range(1f, 1f + maxRandomPitch);
        }
        if (delay != 0f) {
            // The source is configured now, and only Play is deferred to the coroutine running on
            // the instance.
            GetInstance().StartCoroutine(GetInstance().DelayedPlay(delay, source));
        }
        else {
            source.Play();
        }

        if (pauseMusic) {
            // Music is paused, not stopped, and ResumeCurrentMusic is requested with the clip
            // length alone as the wait.
            PauseCurrentMusic();
            _instance.Invoke(_instance.ResumeCurrentMusic, source.clip.length);
        }
    }

    public static void PlaySoundLooped(SoundEffectName sound, bool randomPitch = false, float maxRandomPitch = .0f, float delay = 0f, float volume = 1f) {
        AudioClip audioClip = GetInstance().GetSoundOfName(sound);
        // A tracked source stays out of the pool until StopSoundsOfType, StopMusic or a bulk
        // release in AudioPoolManager returns it.
        AudioSource source = AudioPoolManager.instance.GetNewAudioSource();
        source.outputAudioMixerGroup = GetInstance().sfxOutputGroup;
        source.pitch = 1f;
        source.loop = true;
        source.clip = audioClip;
        source.volume = volume;
        if (randomPitch) {
            source.pitch = Random.Range(1f, 1f + maxRandomPitch);
        }
        if (delay != 0f) {
            GetInstance().StartCoroutine(GetInstance().DelayedPlay(delay, source));
        }
        else {
            source.Play();
        }
    }

    public static void PlayMusic(MusicName musicName, bool loop = true, float delay = 0f) {
        // Releases the previous track's sources before taking a new one. Playing the same name
        // again restarts it from the beginning.
        if(currentMusicName != null) {
            StopMusic(currentMusicName.Value);
        }
        AudioClip audioClip = GetInstance().GetMusicOfName(musicName);
        AudioSource source = AudioPoolManager.instance.GetNewAudioSource();
        source.outputAudioMixerGroup = GetInstance().musicOutputGroup;
        // A pooled source may last have played a sound at another pitch or volume.
        source.pitch = 1f;
        source.volume = 1f;
        source.loop = loop;
        source.clip = audioClip;
        if (delay != 0f) {
            GetInstance().StartCoroutine(GetInstance().DelayedPlay(delay, source));
        }
        else {
            source.Play();
        }
        // Recorded even when playback is delayed, so pause, resume and stop act on the new name
        // immediately.
        currentMusicName = musicName;
    }

    IEnumerator DelayedPlay(float delay, AudioSource source) {
        yield return new WaitForSeconds(delay);
        source.Play();
    }

    public static void StopSoundsOfType(SoundEffectName sound) {
        AudioClip audioClip = GetInstance().GetSoundOfName(sound);
        // Matching is by clip reference, so every tracked source using that clip is released, even
        // ones started by separate calls.
        List<AudioSource> sources = AudioPoolManager.instance.GetAudioSourcesFromClip(audioClip);
        if (sources.Count != 0) {
            foreach (var source in sources) {
                AudioPoolManager.instance.ReleaseOldAudioSource(source);
            }
        }
    }

    public static void StopMusic(MusicName music) {
        AudioClip audioClip = GetInstance().GetMusicOfName(music);
        List<AudioSource> sources = AudioPoolManager.instance.GetAudioSourcesFromClip(audioClip);
        if (sources.Count != 0) {
            foreach (var source in sources) {
                AudioPoolManager.instance.ReleaseOldAudioSource(source);
            }
        }
    }

    /// <summary>
    /// An instance method so it can be scheduled on _instance. It unpauses each tracked source
    /// playing the current music clip.
    /// </summary>
    void ResumeCurrentMusic() {
        if (currentMusicName != null) {
            AudioClip audioClip = GetInstance().GetMusicOfName(currentMusicName.Value);
            List<AudioSource> sources = AudioPoolManager.instance.GetAudioSourcesFromClip(audioClip);
            if (sources.Count != 0) {
                foreach (var source in sources) {
                    source.UnPause();
                }
            }
        }
    }

    static void PauseCurrentMusic() {
        if (currentMusicName != null) {
            AudioClip audioClip = GetInstance().GetMusicOfName(currentMusicName.Value);
            List<AudioSource> sources = AudioPoolManager.instance.GetAudioSourcesFromClip(audioClip);
            if (sources.Count != 0) {
                foreach (var source in sources) {
                    source.Pause();
                }
            }
        }
    }

    /// <summary>
    /// Reads the exposed mixer parameter, whose value is in decibels, just as the setters below
    /// write it.
    /// </summary>
    public static float GetMasterVolume() {
        float value;
        GetInstance().audioMixer.GetFloat("masterVolume", out value);
        return value;
    }

    public static void SetMasterVolume(float value) {
        GetInstance().audioMixer.SetFloat("masterVolume", value);
    }

    public static float GetSFXVolume() {
        float value;
        GetInstance().audioMixer.GetFloat("sfxVolume", out value);
        return value;
    }

    public static void SetSFXVolume(float value) {
        GetInstance().audioMixer.SetFloat("sfxVolume", value);
    }

    public static float GetMusicVolume() {
        float value;
        GetInstance().audioMixer.GetFloat("musicVolume", out value);
        return value;
    }

    public static void SetMusicVolume(float value) {
        GetInstance().audioMixer.SetFloat("musicVolume", value);
    }

    public static void TogglMuteGame() {
        if (IsGameMuted()) {
            UnmuteGame();
        }
        else {
            MuteGame();
        }
    }

    public static void MuteGame() {
        if (!IsGameMuted()) {
            // The master mute drops straight to minVolume, and unmute sets maxVolume, so any
            // master level set before muting is not kept.
            GetInstance().isGameMuted = true;
            AudioManager.SetMasterVolume(minVolume);
        }
    }

    public static void UnmuteGame() {
        if (IsGameMuted()) {
            GetInstance().isGameMuted = false;
            AudioManager.SetMasterVolume(maxVolume);
        }
    }
    public static void TogglMuteMusic() {
        if (IsMusicMuted()) {
            UnmuteMusic();
        }
        else {
            MuteMusic();
        }
    }

    public static void MuteMusic() {
        if (!IsMusicMuted()) {
            GetInstance().isMusicMuted = true;
            // The level is saved before the drop. For example, music at -10 dB is stored, set to
            // -80, and UnmuteMusic puts -10 back.
            GetInstance().lastMusicVolume = GetMusicVolume();
            AudioManager.SetMusicVolume(minVolume);
        }
    }

    public static void UnmuteMusic() {
        if (IsMusicMuted()) {
            GetInstance().isMusicMuted = false;
            AudioManager.SetMusicVolume(GetInstance().lastMusicVolume);
        }
    }
    public static void TogglMuteSFX() {
        if (IsSFXMuted()) {
            UnmuteSFX();
        }
        else {
            MuteSFX();
        }
    }
    
    public static void MuteSFX() {
        if (!IsSFXMuted()) {
            GetInstance().isSFXMuted = true;
            // Same save-then-silence order as MuteMusic, using lastSFXVolume.
            GetInstance().lastSFXVolume = GetSFXVolume();
            AudioManager.SetSFXVolume(minVolume);
        }
    }

    public static void UnmuteSFX() {
        if (IsSFXMuted()) {
            GetInstance().isSFXMuted = false;
            AudioManager.SetSFXVolume(GetInstance().lastSFXVolume);
        }
    }

    public static bool IsGameMuted() {
        return GetInstance().isGameMuted;
    }
    public static bool IsSFXMuted() {
        return GetInstance().isSFXMuted;
    }
    public static bool IsMusicMuted() {
        return GetInstance().isMusicMuted;
    }
    
    /// <summary>
    /// Throws for a name missing from every list, so each new SoundEffectName also needs an
    /// inspector entry.
    /// </summary>
    public AudioClip GetSoundOfName(SoundEffectName sound) {
        if (!soundEffectItemsByName.ContainsKey(sound)) {
            throw new System.Exception("No sound with name: " + sound.ToString() + ". add in AudioManager");
        }
        return soundEffectItemsByName[sound].clip;
    }

    public AudioClip GetMusicOfName(MusicName music) {
        if (!musicByName.ContainsKey(music)) {
            throw new System.Exception("No music with name: " + music.ToString() + ". add in AudioManager");
        }
        return musicByName[music].clip;
    }
    public static AudioManager GetInstance() {
        return _instance;
    }

    public IEnumerator LoadVolumeDataFromStorage() {
        yield return new WaitForEndOfFrame();
        // Waiting for the end of the frame lets other objects' Start methods run first, and
        // SettingsMenu.instance is expected to exist by then.
        SettingsMenu.instance.LoadDataFromStorage();
    }

    public static void StopCurrentMusic() {
        if (currentMusicName != null) {
            StopMusic(currentMusicName.Value);
        }
    }
}

/// <summary>
/// Inspector pair of a name and its clip. Names must be unique across all five sound lists.
/// </summary>
[System.Serializable]
public class SoundEffectItem {
    public SoundEffectName name;
    public AudioClip clip;
}

/// <summary>
/// Inspector pair for music. Names must be unique within the music list.
/// </summary>
[System.Serializable]
public class MusicItem {
    public MusicName name;
    public AudioClip clip;
}
