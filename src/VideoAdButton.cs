/*
 * Rewarded-video button whose state (WaitingForSector, WaitingTime, ShowingButton, ShowingAd) is
 * saved in StorageManager.data, so it survives restarts. PostInit restores the state through
 * OnApplicationEnter, wires the click and starts a poll that shows or hides the button as ads
 * become ready. A click gives a gem or money reward, through an ad or at once when ads are
 * disabled. It then waits a random time before offering the button again.
 */
using UnityEngine;
using System;

public class VideoAdButton : Menu {

  public static VideoAdButton instance;

  public void PostInit() {
    OnApplicationEnter();
    // Clicks count only in ShowingButton. With ads disabled the reward is given at once. Otherwise
    // the state becomes ShowingAd and only the first callback gives a reward; the other two return
    // to ShowingButton.
    AddButtonClickListener(string.Empty, delegate {
      if (GetState() == VideoAdButtonState.ShowingButton) {
        if (StorageManager.data.disableAds) {
          GiveReward();
          Hide();
          WaitAndShowButton();
        } else {
          SetState(VideoAdButtonState.ShowingAd);
          IxdeniaAds.ShowRewardedAd(delegate {
            GiveReward();
            Hide();
            WaitAndShowButton();
          }, ShowButtonIfAdsReady, ShowButtonIfAdsReady);
        }
      }
    });
    // The poll changes visibility only in ShowingButton, so a hidden button appears once ads are
    // ready; the first run and the interval both use the configured poll time.
    InvokeRepeating(delegate {
      if (GetState() == VideoAdButtonState.ShowingButton) {
        if (IxdeniaAds.IsReady()) {
          Show();
        } else {
          Hide();
        }
      }
    }, GetReadinessPollTime(), GetReadinessPollTime());
  }

  float GetReadinessPollTime() {
    return ModelConfiguration.data.VIDEO_AD_READINESS_POLL_TIME;
  }

  /// <summary>
  /// Every state change is written to storage at once.
  /// </summary>
  void SetState(VideoAdButtonState state) {
    StorageManager.data.videoAdButtonState = state;
    StorageManager.Store();
  }
  
  VideoAdButtonState GetState() {
    return StorageManager.data.videoAdButtonState;
  }

  /// <summary>
  /// In WaitingTime a new random wait is drawn and the time spent away is subtracted. Example: a
  /// wait of 300 and 120 away leaves 180 before the button is offered. Time away longer than the
  /// wait offers it at once. ShowingAd is treated like ShowingButton, so the button is offered
  /// again.
  /// </summary>
  public void OnApplicationEnter() {
    if (GetState() == VideoAdButtonState.WaitingTime) {
      float timeSinceLastQuit = OfflineModel.CalculateTimeSinceLastQuit();
      float waitTime = GetRandomWaitTime();
      if (timeSinceLastQuit > waitTime) {
        ShowButtonIfAdsReady();
      } else {
        Hide();
        float newWaitTime = waitTime - timeSinceLastQuit;
        Invoke(ShowButtonIfAdsReady, newWaitTime);
      }
    } else if (GetState() == VideoAdButtonState.ShowingButton) {
      ShowButtonIfAdsReady();
    } else if (GetState() == VideoAdButtonState.ShowingAd) {
      ShowButtonIfAdsReady();
    } else if (GetState() == VideoAdButtonState.WaitingForSector) {
      Hide();
    }
  }

  float GetRandomWaitTime() {
    return IxdeniaUtils.mGetRandomFloatBetween(
      ModelConfiguration.data.MIN_TIME_TO_SHOW_VIDEO_AD,
      ModelConfiguration.data.MAX_TIME_TO_SHOW_VIDEO_AD
    );
  }

  public void OnSectorChange(int sector) {
    if (GetState() == VideoAdButtonState.WaitingForSector) {
      // Leaves WaitingForSector once the sector reaches 11 or more.
      if (sector >= 11) {
        ShowButtonIfAdsReady();
      }
    }
  }

  void WaitAndShowButton() {
    SetState(VideoAdButtonState.WaitingTime);
    Invoke(ShowButtonIfAdsReady, GetRandomWaitTime());
  }

  public void ShowButtonIfAdsReady() {
    if (IxdeniaAds.IsReady()) {
      Show();
    }
    // The state becomes ShowingButton even when no ad is ready, so the poll started in PostInit
    // can show the button later.
    SetState(VideoAdButtonState.ShowingButton);
  }

  void GiveReward() {
    // Random.value lies between 0 and 1, so a gems chance of 0.2 gives gems on about one reward in
    // five.
    if (UnityEngine.Random.value <= ModelConfiguration.data.VIDEO_AD_GEMS_CHANCE) {
      GiveGemsReward();
    } else {
      GiveMoneyReward();
    }
  }

  void GiveGemsReward() {
    Proxy.instance.AddGems(ModelConfiguration.data.VIDEO_AD_GEMS_REWARD, true);
  }

  void GiveMoneyReward() {
    IxdeniaNumber reward = CalculateMoneyReward();
    Proxy.instance.AddMoney(reward);
    NotificationMenu.instance.ShowMoneyRewardNotification(reward, null);
  }

  IxdeniaNumber CalculateMoneyReward() {
    // The money reward is the offline model's hypothetical earnings for the argument 60.
    return Model.instance.GetOfflineModel().GetHypoteticalEarnings(60);
  }

}
