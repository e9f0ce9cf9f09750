/*
 * Shows the current wave's HP as text and as a bar scaled against the wave maximum, and shrinks
 * and raises both labels while the boss time bar is visible. NewWave must run before ShowHP,
 * because ShowHP scales the bar by the stored maximum.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaveHPBar : IxdeniaBehaviour
{
    /// <summary>
    /// Font sizes and anchored y values switch between the boss-bar layout and the normal layout.
    /// </summary>
    private const int BIG_FONT_SIZE = 8;
    private const int SMALL_FONT_SIZE = 7;
    private const float HIGH_TEXT_Y = -15.3f;
    private const float LOW_TEXT_Y = -16.6f;

    public static WaveHPBar instance;
    public Text waveHpText;
    public Text wavesUntilNextSectorText;
    public GameObject foreground;
    IxdeniaNumber maxWaveHP;

    public void NewWave(IxdeniaNumber maxWaveHP)
    {
        this.maxWaveHP = maxWaveHP;
        // A new wave starts at full HP, so the bar is drawn full.
        ShowHP(maxWaveHP);
    }

    public void ShowHP(IxdeniaNumber hp)
    {
        waveHpText.text = NumberConverter.Convert(hp) + " " + Localization.GetText("HP");
        IxdeniaUtils.SetBarWidth(foreground, hp, maxWaveHP);
    }

    public void OnBossTimeBarShown()
    {
        waveHpText.fontSize = SMALL_FONT_SIZE;
        wavesUntilNextSectorText.fontSize = SMALL_FONT_SIZE;
        IxdeniaUtils.SetAnchoredY(waveHpText.transform, HIGH_TEXT_Y);
        IxdeniaUtils.SetAnchoredY(wavesUntilNextSectorText.transform, HIGH_TEXT_Y);
    }

    public void OnBossTimeBarHidden()
    {
        waveHpText.fontSize = BIG_FONT_SIZE;
        wavesUntilNextSectorText.fontSize = BIG_FONT_SIZE;
        IxdeniaUtils.SetAnchoredY(waveHpText.transform, LOW_TEXT_Y);
        IxdeniaUtils.SetAnchoredY(wavesUntilNextSectorText.transform, LOW_TEXT_Y);
    }
}
