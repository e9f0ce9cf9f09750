/*
 * A boost that never reports itself active; activating it calls Model.instance.BoostIdleTime and
 * ignores timeLeft and playSound.
 */
using UnityEngine;

public class TimeWarpBoost : Boost {

    public TimeWarpBoost() {

    }

    public override string GetDescriptionText() {
        return Localization.GetText("BOOST_DESCRIPTION_TimeWarp");
    }

    public override bool IsActivated() {
        return false;
    }

    public override void Activate(float timeLeft, bool playSound = true) {
        Model.instance.BoostIdleTime();
    }
}
