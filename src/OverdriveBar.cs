/*
 * Tracks a damage multiplier that each field tap raises up to a cap from Proxy and that decays
 * toward 1 over time. PostInit reads the cap and starts a 0.3 second repeating update that redraws
 * the label and bar, applies decay for the elapsed time, and asks the weapons model to recompute
 * primary turret damage. AfterLoadingField subscribes to field taps. PostInit must run before taps
 * arrive so the cap is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverdriveBar : IxdeniaBehaviour
{
    public static OverdriveBar instance;
    public Text factorText;
    public GameObject foreground;
    private float overdriveMaxFactor;
    /// <summary>
    /// Starts at 1, which is also the floor that decay clamps to.
    /// </summary>
    private float overdriveFactor = 1f;

    private float lastUpdateTime;

    public void PostInit()
    {
        overdriveMaxFactor = Proxy.instance.GetOverdriveMaxFactor();
        RefreshBar();
        lastUpdateTime = Time.time;
        InvokeRepeating(DiscreteUpdate, 0f, 0.3f);
    }

    public void AfterLoadingField()
    {
        FieldTapNotifier.instance.TapEvent += OnFieldTap;
    }

    private void OnFieldTap()
    {
        overdriveFactor += Proxy.instance.GetOverdriveFactorIcreasePerTap();
        if (overdriveFactor > overdriveMaxFactor)
        {
            overdriveFactor = overdriveMaxFactor;
        }
        Model.instance.GetWeaponsModel().UpdatePrimaryTurretTotalDamage();
    }

    private void RefreshBar()
    {
        // Maps the factor to a 0 to 1 bar width: with a cap of 3, a factor of 2 gives 0.5.
        float overdrivePercentage = (overdriveFactor - 1f) / (overdriveMaxFactor - 1f);
        foreground.transform.localScale = new Vector2(overdrivePercentage, 1f);
    }

    void DiscreteUpdate()
    {
        string format = "0.00";
        // The label and bar show the value from before this tick's decay.
        factorText.text = "X " + overdriveFactor.ToString(format);
        RefreshBar();
        // Decay scales with the time since the last tick; for example, a rate of 0.5 over 0.3
        // seconds lowers the factor by 0.15.
        overdriveFactor -= Proxy.instance.GetOverdriveFactorDecreasePerSecond() * (Time.time - lastUpdateTime);
        if (overdriveFactor < 1f)
        {
            overdriveFactor = 1f;
        }
        Model.instance.GetWeaponsModel().UpdatePrimaryTurretTotalDamage();
        lastUpdateTime = Time.time;
    }

    public float GetOverdriveFactor()
    {
        return overdriveFactor;
    }

    public void OnOverdriveFreedomFighterChange()
    {
        // Refreshes the cap and redraws the bar against the new cap.
        overdriveMaxFactor = Proxy.instance.GetOverdriveMaxFactor();
        RefreshBar();
    }
}
