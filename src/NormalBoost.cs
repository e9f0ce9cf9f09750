/*
 * Implements a timed boost. FetchValues reads the duration and factor for this boost type from
 * configuration. Activate starts a countdown and schedules Deactivate, and AdvanceOfflineTime
 * shortens the remaining time and reschedules the end. Each activation change goes to Proxy and,
 * for damage or attack-speed boosts, to the weapons model.
 */
using UnityEngine;
using System.Collections.Generic;

public class NormalBoost : Boost {
    public float FACTOR;
    private float DURATION;
    private float timeLeft;
    private bool isActivated;

    public override void FetchValues(){
        base.FetchValues();

        DURATION = ModelConfiguration.data.GetValueByName<float> ("BOOST_DURATION_" + TYPE.ToString());
        FACTOR = ModelConfiguration.data.GetValueByName<float> ("BOOST_FACTOR_" + TYPE.ToString());
    }

    public override string GetDescriptionText(){
        var keysToSwitch = new Dictionary<string, string>();
        keysToSwitch["FACTOR"] = string.Empty + FACTOR;

        // With ads disabled, video-priced boosts use the "_FOREVER" description text.
        bool doesNotExpire = PRICE_TYPE == BoostPriceType.Video  
            && StorageManager.data.disableAds == true;

        if (doesNotExpire){
            return Localization.GetText("BOOST_DESCRIPTION_" + TYPE.ToString() + "_FOREVER", keysToSwitch);
        }
        else {
            return Localization.GetText("BOOST_DESCRIPTION_" + TYPE.ToString(), keysToSwitch);
        }
    }

    /// <summary>
    /// timeLeft only feeds GetTimeLeft and CalculateFractionOfTimeActivated. The actual end comes
    /// from the Deactivate timer.
    /// </summary>
    void Update(){
        if (isActivated){
            timeLeft -= Time.deltaTime;
        }
    }

    private void SetActivation(bool activated){
        isActivated = activated;
        Proxy.instance.OnBoostActivationChange(TYPE, activated);

        if (TYPE == BoostType.WeaponsBoost || TYPE == BoostType.FiringSquad){
            Model.instance.GetWeaponsModel().OnDamageBoostChange();
        }

        if (TYPE == BoostType.FiringSquad){
            Model.instance.GetWeaponsModel().OnAttackSpeedBoostChange();
        }
    }

    /// <summary>
    /// WeaponsBoost counts as always active when ads are disabled, whatever isActivated says.
    /// </summary>
    public override bool IsActivated(){
        if (TYPE == BoostType.WeaponsBoost){
            if (StorageManager.data.disableAds){
                return true;
            }
            else {
                return isActivated;
            }
        }
        else {
            return isActivated;
        }
    }

    public float GetTimeLeft(){
        return timeLeft;
    }

    /// <summary>
    /// -1 means the full configured duration. For example, with DURATION 30 the boost runs 30
    /// seconds.
    /// </summary>
    public override void Activate(float aTimeLeft, bool playSound = true){
        SetActivation(true); // order

        if (playSound){
            AudioManager.PlaySound(SoundEffectName.boost, false, 0f, 0f, 1f, true);
        }

        if (aTimeLeft == -1){
            aTimeLeft = DURATION;
        }

        this.timeLeft = aTimeLeft;
        Invoke("Deactivate", this.timeLeft);
    }

    private void Deactivate(){
        SetActivation(false);
        AudioManager.PlaySound(SoundEffectName.boost_end, false, 0f, 0f, 1f, false);
    }

    public bool IsActivatedForever(){
        return PRICE_TYPE == BoostPriceType.Video && StorageManager.data.disableAds;
    }

    /// <summary>
    /// The scheduled Deactivate moves to the new time left. An expired boost deactivates on the
    /// next frame.
    /// </summary>
    public void AdvanceOfflineTime(float offlineTime){
        timeLeft -= offlineTime;
        if (timeLeft < 0){
            timeLeft = 0;
        }

        CancelInvoke("Deactivate");
        Invoke("Deactivate", timeLeft);
    }

    /// <summary>
    /// 60 seconds left over 120 seconds gives 0.5, and 200 seconds left gives 1.
    /// </summary>
    public float CalculateFractionOfTimeActivated(float totalTime){
        float fractionOfTimeActivated;

        if (timeLeft > totalTime){
            fractionOfTimeActivated = 1.0f;
        }
        else {
            fractionOfTimeActivated =  timeLeft / totalTime;
        }

        return fractionOfTimeActivated;
    }
}
