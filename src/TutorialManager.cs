/*
 * Drives the tutorial progression stored in StorageManager.data.tutorialState. The states run from
 * DoingFirstTutorial through WaitingToUnlockModules, DoingModulesTutorial and
 * WaitingToUnlockPrestige to AllDone. AfterLoadingField runs after the field loads and matches the
 * MenusBar buttons to the stored state, the last unlocked weapon index and the sector, or resumes
 * a tutorial that was in progress. OnWeaponUpgraded, OnSectorChange and the two Finish methods
 * advance and persist the state. AllowsModuleSlots and AllowsOfflineProgress let other code gate
 * features on it.
 */
using UnityEngine;

public class TutorialManager : IxdeniaBehaviour {

  public static TutorialManager instance;

  const float WAIT_BETWEEN_FOURTH_WEAPON_AND_MODULES_TUTORIAL = 15f;

  /// <summary>
  /// Branches are checked in order, so a running tutorial state wins over the weapon and sector
  /// checks. Example: state WaitingToUnlockModules, last unlocked weapon index 3 and a sector below
  /// the prestige minimum reach the third lock branch. That branch leaves only the main weapons,
  /// boosts and modules buttons unlocked.
  /// </summary>
  public void AfterLoadingField() {
    if (GetState() == TutorialStorageState.AllDone) {
      MenusBar.instance.UnlockAllButtons();
    } else if (GetState() == TutorialStorageState.WaitingToUnlockPrestige) {
      MenusBar.instance.UnlockAllButtons();
      MenusBar.instance.LockFreedomFightersButton();
    } else if (GetState() == TutorialStorageState.DoingFirstTutorial) {
      FirstTutorial.instance.StartTutorial();
    } else if (GetState() == TutorialStorageState.DoingModulesTutorial) {
      // Resumes a modules tutorial that was running when the game was last left, scheduled through
      // Invoke with zero delay.
      Invoke(StartModulesTutorial, 0f);
    } else if (GetLastUnlockedWeaponIndex() < 2) {
      MenusBar.instance.LockAllButtons(null);
      MenusBar.instance.UnlockMainWeaponsButton();
    } else if (GetLastUnlockedWeaponIndex() < 3) {
      MenusBar.instance.LockAllButtons(null);
      MenusBar.instance.UnlockMainWeaponsButton();
    } else if (GetSector() < ResetConfirmMenu.GetMinSectorToPrestige()) {
      MenusBar.instance.LockAllButtons(null);
      MenusBar.instance.UnlockMainWeaponsButton();
      MenusBar.instance.UnlockBoostsButton();
      MenusBar.instance.UnlockModulesButton();
    } else {
      MenusBar.instance.UnlockAllButtons();
    }
    // The achievements button stays locked only while one of the two tutorials is running; every
    // other state unlocks it after the branch above.
    if ((GetState() != TutorialStorageState.DoingFirstTutorial) && (GetState() != TutorialStorageState.DoingModulesTutorial)) {
      MenusBar.instance.UnlockAchievementsButton();
    }
  }

  void UnlockAchievementsAndStoreButton() {
    MenusBar.instance.UnlockAchievementsButton();
    MenusBar.instance.UnlockStoreButton();
  }

  public void FinishFirstTutorial() {
    // Persists the next state; the modules tutorial then waits for OnWeaponUpgraded to see a
    // fourth-or-later weapon.
    StorageManager.StoreTutorialState(TutorialStorageState.WaitingToUnlockModules);
    MenusBar.instance.UnlockAchievementsButton();
  }

  public void FinishModulesTutorial() {
    StorageManager.StoreTutorialState(TutorialStorageState.WaitingToUnlockPrestige);
    UnlockAchievementsAndStoreButton();    
  }

  /// <summary>
  /// Acts only in WaitingToUnlockModules. The state switches to DoingModulesTutorial before the
  /// 15-second delay, so later upgrades cannot trigger it again. A reload during the wait still
  /// resumes the tutorial through AfterLoadingField.
  /// </summary>
  public void OnWeaponUpgraded(WeaponType weaponType) {
    if (GetState() == TutorialStorageState.WaitingToUnlockModules) {
      if (WeaponModel.IsFourthOrLaterWeapon(weaponType)) {
        StorageManager.StoreTutorialState(TutorialStorageState.DoingModulesTutorial);
        Invoke(StartModulesTutorial, WAIT_BETWEEN_FOURTH_WEAPON_AND_MODULES_TUTORIAL);
      }
    }
  }

  void StartModulesTutorial() {
    ModulesTutorial.instance.StartTutorial();
  }

  TutorialStorageState GetState() {
    return StorageManager.data.tutorialState;
  }

  /// <summary>
  /// Last tutorial step: once the sector reaches the prestige minimum, the button is unlocked and
  /// an arrow points at it. The state then becomes AllDone, so later sector changes do nothing
  /// here.
  /// </summary>
  public void OnSectorChange(int sector) {
    if (GetState() == TutorialStorageState.WaitingToUnlockPrestige) {
      if (sector >= ResetConfirmMenu.GetMinSectorToPrestige()) {
        MenusBar.instance.UnlockFreedomFightersButton();
        TutorialArrows.instance.ShowArrow(TutorialArrowType.FreedomFightersButton);
        StorageManager.StoreTutorialState(TutorialStorageState.AllDone);
      }
    }
  }

  public void OnFreedomFightersButtonClick() {
    TutorialArrows.instance.HideArrow(TutorialArrowType.FreedomFightersButton);
  }

  int GetLastUnlockedWeaponIndex() {
    return Proxy.instance.GetLastUnlockedWeaponIndex();
  }

  int GetSector() {
    return Proxy.instance.GetSector();
  }

  /// <summary>
  /// Module slots open only after the modules tutorial has finished.
  /// </summary>
  public bool AllowsModuleSlots() {
    return (
      GetState() == TutorialStorageState.WaitingToUnlockPrestige ||
      GetState() == TutorialStorageState.AllDone
    );
  }

  /// <summary>
  /// Offline progress is withheld only while a tutorial is running; AfterLoadingField checks the
  /// same two states for the achievements button.
  /// </summary>
  public bool AllowsOfflineProgress() {
    return (
      (GetState() != TutorialStorageState.DoingFirstTutorial) &&
      (GetState() != TutorialStorageState.DoingModulesTutorial)
    );
  }

}
