/*
 * Runs a countdown bar for a boss wave. Awake hides it, and StartCount loads the time limit from
 * configuration, shows the bar and notifies WaveHPBar. While it is active, each frame subtracts
 * the elapsed time and shrinks the foreground. Once the time reaches zero or below, it calls
 * Proxy.BossTimeUp on every frame until StopCount hides it.
 */
using UnityEngine;

public class BossTimeBar : MonoBehaviour
{
    public static BossTimeBar instance;

    public GameObject foreground;
    public GameObject background;

    float maxWaveHP;

    float time = 30;
    float maxTime;

    bool waitForTrantition;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public void StartCount()
    {
        maxTime = ModelConfiguration.data.BOSS_WAVE_MAX_TIME;
        time = maxTime;
        gameObject.SetActive(true);

        IxdeniaUtils.SetBarWidth(foreground, time, maxTime);

        WaveHPBar.instance.OnBossTimeBarShown();
    }

    public void StopCount()
    {
        gameObject.SetActive(false);
        WaveHPBar.instance.OnBossTimeBarHidden();
    }

    void TimeUp()
    {
        Proxy.instance.BossTimeUp();
    }

    void Update()
    {
        if (IsCounting())
        {
            UpdateTime();
        }
    }

    /// <summary>
    /// Counting is simply the GameObject's active flag, so hiding the bar also stops the countdown.
    /// </summary>
    bool IsCounting()
    {
        return gameObject.activeSelf;
    }

    void UpdateTime()
    {
        time -= Time.deltaTime;

        if (time >= 0)
        {
            IxdeniaUtils.SetBarWidth(foreground, time, maxTime);
        }
        else if (time <= 0)
        {
            IxdeniaUtils.SetBarWidth(foreground, time, maxTime);
            TimeUp();
        }
    }
}
