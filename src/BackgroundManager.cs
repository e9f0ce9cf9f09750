/*
 * Keeps a scrolling background of pooled objects for one of several zones and swaps zones behind a
 * cloud transition. Zone data comes from six inspector-assigned BackgroundObject components,
 * collected into one list indexed by background index. ChangeBackground records the target index
 * and starts the cloud transition, or stores the index statically if no manager exists yet.
 * OnCloudTransitionAction then clears the pooled children, tweens the material's brightness,
 * contrast and fog toward the new zone, and seeds fresh objects. Each spawned object's
 * BackgroundObjectController calls InstanceNewObject when it passes its trigger point, so the
 * chain keeps itself going.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackgroundManager : IxdeniaBehaviour {

    #region STATIC_DATA
    /// <summary>
    /// Seconds that ChangeBackground waits before replaying the current music when no cloud sound
    /// plays.
    /// </summary>
    public const float CLOUDS_DURATION = 4.1f;
    private const float BOSS_EXPLOSION_WAIT_DURATION = 0.5f;
    /// <summary>
    /// Set in Start. Static helpers such as InstanceNewObject and ChangeBackground act on it, and
    /// ChangeBackground treats null as not yet initialised.
    /// </summary>
    public static BackgroundManager instance;
    #endregion

    #region SERIALIZABLE_MEMBERS
    public BackgroundObject islandsBackground;
    public BackgroundObject desertBackground;
    public BackgroundObject airportBackground;
    public BackgroundObject cityBackground;
    public BackgroundObject forestBackground;
    public BackgroundObject spaceBackground;
    public Material backgroundMaterial;
    #endregion

    #region PRIVATE_MEMBERS
    /// <summary>
    /// Index into zones of the zone on screen; it changes only in Start, OnCloudTransitionAction
    /// and ResetBackgroundIndex.
    /// </summary>
    private int currentBackgroundIndex = 0;

    /// <summary>
    /// Active zone list. InitZones makes zonesHQ and zonesLQ reference this same list, so either
    /// quality reads the same six entries in the order islands, desert, airport, city, forest,
    /// space.
    /// </summary>
    private List<ZoneInformation> zones;
    private List<ZoneInformation> zonesHQ;
    private List<ZoneInformation> zonesLQ;
    #endregion

    public GameObject[] cloudPrefabs;
    public GameObject cloudTranstitionPrefab;

    /// <summary>
    /// Target set by ChangeBackground and applied when OnCloudTransitionAction runs.
    /// </summary>
    int backgroundIndexToChange;

    /// <summary>
    /// Holds an index requested while instance is null; Start applies it.
    /// </summary>
    static int? backgroundIndexBeforeInit;

    /// <summary>
    /// Forces OnCloudTransitionAction to rebuild even when the target equals the current index.
    /// </summary>
    bool changingQuality;

    /// <summary>
    /// Running tweens are kept so a new zone change can destroy them before starting its own.
    /// </summary>
    private IxdeniaTween.ZTweenSequence brightnessSequence;
    private IxdeniaTween.ZTweenSequence contrastSequence;
    private IxdeniaTween.ZTweenSequence fogIntensitySequence;

    public static event Action onTransitionEnd;
    public static event Action onTransitionStart;
    public static event Action onTransitionBackgroundChange;

    /// <summary>
    /// Maps a 1-based sector to a background, advancing every SECTORS_TO_CHANGE_BACKGROUND sectors
    /// and wrapping at BACKGROUND_COUNT. With 5 and 6, sectors 1 to 5 give 0, sector 6 gives 1, and
    /// sector 31 gives (30 / 5) % 6 = 0.
    /// </summary>
    public static int CalculateBackgroundIndex(int sector) {
        return ((sector - 1) / ModelConfiguration.data.SECTORS_TO_CHANGE_BACKGROUND) % ModelConfiguration.data.BACKGROUND_COUNT;
    }

    /// <summary>
    /// Unsubscribes from quality changes and writes the first zone's fog values straight onto the
    /// material, without tweening.
    /// </summary>
    void OnDestroy()
    {
        QualityManager.onQualityChange -= ChangeQuality;

        backgroundMaterial.SetFloat("_Brightness", zonesHQ[0].fogInformation.brightness);
        backgroundMaterial.SetFloat("_Contrast", zonesHQ[0].fogInformation.contrast);
        backgroundMaterial.SetFloat("_FogIntensity", zonesHQ[0].fogInformation.fogIntensity);
    }

    void InitZones() {
        zones = new List<ZoneInformation>();
        zonesHQ = zones;
        zonesLQ = zones;
        zones.Add(islandsBackground.zoneInformation);
        zones.Add(desertBackground.zoneInformation);
        zones.Add(airportBackground.zoneInformation);
        zones.Add(cityBackground.zoneInformation);
        zones.Add(forestBackground.zoneInformation);
        zones.Add(spaceBackground.zoneInformation);
    }

	/// <summary>
	/// instance must be assigned before InstanceInitialObjects and InstanceNewObject, which read
	/// zones and the index through it.
	/// </summary>
	public void Start() {

        SetBackgroundsByQuality();
        if (backgroundIndexBeforeInit != null) {
            currentBackgroundIndex = (int) backgroundIndexBeforeInit;
        }
        
        instance = this;
        SetBackgroundShaderValues(currentBackgroundIndex);
        InstanceInitialObjects();
        InstanceNewObject();

        QualityManager.onQualityChange += ChangeQuality;

        PlayMusic(currentBackgroundIndex);
    }

    /// <summary>
    /// Builds the zone list on first use, then picks the list for the current quality.
    /// </summary>
    void SetBackgroundsByQuality() {
        if (zones == null) {
            InitZones();
        }
        if (QualityManager.Quality == Quality.Low) {
            zones = zonesLQ;
        }
        else {
            zones = zonesHQ;
        }
    }

    /// <summary>
    /// Sets changingQuality and runs a cloud transition to the same index, so objects are rebuilt
    /// from the selected list, with no cloud sound and no boss wait.
    /// </summary>
    public void ChangeQuality() {
        SetBackgroundsByQuality();
        changingQuality = true;
        ChangeBackground(currentBackgroundIndex, false, false);
    }

    /// <summary>
    /// Fills the screen below the first spawn point. Starting from a random object's instancePoint,
    /// each pass steps down by the chosen object's gap (instancePoint minus
    /// instanceNewTriggerPoint) and places a copy there. It stops once the point is at or below
    /// that first object's destroyTriggerPoint. With instancePoint 10, trigger 6 and destroy -10,
    /// objects land at 6, 2, -2, -6 and -10.
    /// </summary>
    void InstanceInitialObjects() {

        float? currentInstancePoint = null;
        float? currentDestroyPoint = null;

        while (currentInstancePoint == null || (currentDestroyPoint != null && currentInstancePoint > currentDestroyPoint)) {
            ObjectInstanceInformation objectInformation = instance.zones[instance.currentBackgroundIndex].objects.mGetRandomArrayElement();
            if (currentInstancePoint == null) {
                currentInstancePoint = objectInformation.instancePoint;
                currentDestroyPoint = objectInformation.destroyTriggerPoint;
            }

            currentInstancePoint = currentInstancePoint - (objectInformation.instancePoint - objectInformation.instanceNewTriggerPoint);

            GameObject instanceObject = ObjectPool.instance.GetObject(objectInformation.prefab);
            BackgroundObjectController objectController = instanceObject.AddComponent<BackgroundObjectController>();
            // Cloned so the overrides below don't change the shared zone entry that
            // InstanceNewObject hands out directly.
            objectController.data = objectInformation.Clone();
            objectController.data.instancePoint = (float) currentInstancePoint;
            objectController.data.instanceNewTriggerPoint = float.MinValue; // Note: Disable to the same logic that creates the new object, we only need the destroy part
            objectController.velocity = instance.zones[instance.currentBackgroundIndex].velocity;
            instanceObject.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Destroys any running tweens so two sequences never drive the same property. It then tweens
    /// each of the three material properties from its current value to the zone's value over 5 with
    /// quadOut easing. Each sequence clears its own field when done.
    /// </summary>
    void SetBackgroundShaderValues(int backgroundIndex) {
        if (zones == null) {
            InitZones();
        }
        if (brightnessSequence != null) {
            brightnessSequence.destroy();
            brightnessSequence = null;
        }
        if (contrastSequence != null) {
            contrastSequence.destroy();
            contrastSequence = null;
        }
        if (fogIntensitySequence != null) {
            fogIntensitySequence.destroy();
            fogIntensitySequence = null;
        }

        brightnessSequence = IxdeniaTween.use(() => { return backgroundMaterial.GetFloat("_Brightness"); }, (f) => { backgroundMaterial.SetFloat("_Brightness", f); })
            .valueTo(zones[backgroundIndex].fogInformation.brightness, 5, Easing.quadOut)
                .call(() => brightnessSequence = null);

        contrastSequence = IxdeniaTween.use(() => { return backgroundMaterial.GetFloat("_Contrast"); }, (f) => { backgroundMaterial.SetFloat("_Contrast", f); })
            .valueTo(zones[backgroundIndex].fogInformation.contrast, 5f, Easing.quadOut)
                .call(() => contrastSequence = null);

        fogIntensitySequence = IxdeniaTween.use(() => { return backgroundMaterial.GetFloat("_FogIntensity"); }, (f) => { backgroundMaterial.SetFloat("_FogIntensity", f); })
            .valueTo(zones[backgroundIndex].fogInformation.fogIntensity, 5f, Easing.quadOut)
                .call(() =>  fogIntensitySequence = null);
    }

    public void OnCloudTransitionEnd() {

        if (onTransitionEnd != null) {
            onTransitionEnd();
        }
    }

    /// <summary>
    /// Skips the swap when the target zone is already shown, unless a quality change is pending.
    /// Otherwise pooled children go back to the pool before new objects are seeded, and
    /// onTransitionBackgroundChange fires between the two.
    /// </summary>
    public void OnCloudTransitionAction() {
        if (currentBackgroundIndex != backgroundIndexToChange || changingQuality) {
            if (changingQuality) {
                changingQuality = false;
            }

            currentBackgroundIndex = backgroundIndexToChange;
            SetBackgroundShaderValues(currentBackgroundIndex);

            foreach (Transform child in transform) {
                ObjectPool.instance.CleanUp(child.gameObject);
            }

            if (onTransitionBackgroundChange != null) {
                onTransitionBackgroundChange();
            }
            InstanceInitialObjects();
            InstanceNewObject();
        }
    }

    /// <summary>
    /// Spawns one random object of the current zone at its own instancePoint. Its controller calls
    /// back here when it passes instanceNewTriggerPoint, keeping the chain going. The zone entry is
    /// passed as is, not copied.
    /// </summary>
    public static void InstanceNewObject() {
        ObjectInstanceInformation objectInformation = instance.zones[instance.currentBackgroundIndex].objects.mGetRandomArrayElement();

        GameObject instanceObject = ObjectPool.instance.GetObject(objectInformation.prefab);
        BackgroundObjectController objectController = instanceObject.AddComponent<BackgroundObjectController>();
        objectController.data = objectInformation;
        objectController.velocity = instance.zones[instance.currentBackgroundIndex].velocity;
        instanceObject.transform.parent = instance.transform;
    }

    /// <summary>
    /// Even indices play highway music and odd ones play forest music; index 3 gives 3 % 2 = 1, so
    /// forest.
    /// </summary>
    static void PlayMusic(int backgroundIndex) {
        MusicName musicName = MusicName.highway_music;
        if (backgroundIndex % 2 != 0) {
            musicName = MusicName.forest_music;
        }

        AudioManager.PlayMusic(musicName);
    }

    void PlayCurrentMusic() {
        PlayMusic(currentBackgroundIndex);
    }

    void PlayBackgroundChangeSoundAndMusic() {
        PlayMusic(backgroundIndexToChange);
        AudioManager.PlaySound(SoundEffectName.background_change, volume : 0.8f);
    }

    /// <summary>
    /// With playCloudsSound, the target zone's music and the change sound start after the wait.
    /// Otherwise the current music replays after CLOUDS_DURATION plus the wait, for example 4.1 +
    /// 0.5 = 4.6 when waiting for a boss explosion. The target index is stored before DoTransition.
    /// </summary>
    public static void ChangeBackground(int backgroundIndex, bool playCloudsSound, bool waitForBossExplosion) {
        if (instance != null) {
            float waitDuration;
            if (waitForBossExplosion) {
                waitDuration = BOSS_EXPLOSION_WAIT_DURATION;
            }
            else {
                waitDuration = 0;
            }
            if (playCloudsSound) {
                instance.Invoke(instance.PlayBackgroundChangeSoundAndMusic, waitDuration);
            }
            else {
                instance.Invoke(instance.PlayCurrentMusic, CLOUDS_DURATION + waitDuration);
            }
           
            instance.backgroundIndexToChange = backgroundIndex;
            CloudTransition.instance.DoTransition();

            if (onTransitionStart != null) {
                onTransitionStart();
            }
        }
        else {
            // No manager yet, so Start will pick this index up.
            backgroundIndexBeforeInit = backgroundIndex;
        }
    }

    /// <summary>
    /// Also sets the static pending index to 0 rather than null, so a later Start opens on zone 0.
    /// </summary>
    public void ResetBackgroundIndex() {
        currentBackgroundIndex = 0;
        backgroundIndexBeforeInit = 0;
    }
}

[System.Serializable]
public class ObjectInstanceInformation
{
    public bool flippeable;
    public GameObject prefab;
    public float instancePoint;
    public float instanceNewTriggerPoint;
    public float destroyTriggerPoint;

    /// <summary>
    /// Field-by-field copy; the prefab reference is shared.
    /// </summary>
    public ObjectInstanceInformation Clone()
    {
        ObjectInstanceInformation result = new ObjectInstanceInformation() ;
        result.flippeable = flippeable;
        result.prefab = prefab;
        result.instancePoint = instancePoint;
        result.instanceNewTriggerPoint = instanceNewTriggerPoint;
        result.destroyTriggerPoint = destroyTriggerPoint;
        return result;
    }
}

[System.Serializable]
public class FogInformation {
    public float brightness;
    public float contrast;
    public float fogIntensity;
}

[System.Serializable]
public class ZoneInformation {
    public ObjectInstanceInformation[] objects;
    public float velocity;
    public FogInformation fogInformation;
}

/// <summary>
/// InitZones adds this zoneInformation reference to the manager's list.
/// </summary>
public class BackgroundObject : IxdeniaBehaviour {
    public ZoneInformation zoneInformation; // Note: Only used to set in inspector and then copy at Start
}
