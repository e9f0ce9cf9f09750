/*
 * Debug panel whose Init binds each named button to a cheat: skipping sectors or waves, granting
 * money or prisoners, advancing idle time and daily gifts, resetting storage or tutorial state,
 * toggling the FPS display, stepping fog and raising the kill count. Most actions call into the
 * Proxy, Model or StorageManager singletons. Several reset paths clear storage, optionally write a
 * tutorial state, and then reload the startup scene through ResetGame. HasScroll returns false, so
 * the base Init never looks up scroll content.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatsBar : Menu
{
    public static CheatsBar instance;

    /// <summary>
    /// Set to true only by the modules tutorial cheat; nothing in this class sets it back to false.
    /// </summary>
    public bool isModulesTutorialCheatOn = false;
    /// <summary>
    /// Fog value applied on the next FogButton press; each press adds 0.3 and the result wraps
    /// below 3.
    /// </summary>
    public float fogIntensity = 0f;

    public override void Init()
    {
        // The base Init runs first; because HasScroll is false here, it skips the ScrollView
        // lookup.
        base.Init();

        AddButtonClickListener("SkipSectorButton", () =>
        {
            Proxy.instance.CheatSkipSectors(1);
        });
        AddButtonClickListener("SkipSectorsButton", () =>
        {
            Proxy.instance.CheatSkipSectors(30);
        });
        // These pass method groups, so Proxy.instance is read once while Init runs, and it must
        // already be set by then.
        AddButtonClickListener("SkipWaveButton", Proxy.instance.CheatSkipWave);
        AddButtonClickListener("AddMoneyButton", Proxy.instance.CheatAddMoney);
        AddButtonClickListener("AddMoreMoneyButton", Proxy.instance.CheatAddMoreMoney);
        AddButtonClickListener("AddPrisonersButton", Proxy.instance.CheatAddPrisoners);
        AddButtonClickListener("RestartGameButton", () =>
        {
            // The model is stored before the reload, so this restart keeps progress, unlike the
            // clear-save paths below.
            Model.instance.Store();
            UnityEngine.SceneManagement.SceneManager.LoadScene("startup");
        });
        AddButtonClickListener("TimeButton", () =>
        {
            Model.instance.CheatIdleTime();
            Hide();
        });
        AddButtonClickListener("ClearSaveButton", () =>
        {
            // Storage is wiped before ResetGame reloads the startup scene.
            StorageManager.Clear();
            ResetGame();
        });
        AddButtonClickListener("OneDayButton", () =>
        {
            // Passes days in the daily gifts model and then applies idle time, like TimeButton,
            // but leaves the bar open.
            Model.instance.GetDailyGiftsModel().CheatPassDays(1);
            Model.instance.CheatIdleTime();
        });
        AddButtonClickListener("TwoDaysButton", () =>
        {
            Model.instance.GetDailyGiftsModel().CheatPassDays(2);
            Model.instance.CheatIdleTime();
        });
        AddButtonClickListener("TutorialButton", () =>
        {
            StorageManager.Clear();
            // The tutorial state is written after the clear, because Clear would otherwise erase
            // it.
            StorageManager.StoreTutorialState(TutorialStorageState.DoingFirstTutorial);
            ResetGame();
        });
        AddButtonClickListener("ModulesTutorialButton", () =>
        {
            // Unlike the other tutorial cheats, this one does not reload the scene; it sets the
            // flag and calls TutorialManager.AfterLoadingField directly.
            isModulesTutorialCheatOn = true;
            StorageManager.Clear();
            StorageManager.StoreTutorialState(TutorialStorageState.DoingModulesTutorial);
            TutorialManager.instance.AfterLoadingField();
        });
        AddButtonClickListener("FpsButton", () =>
        {
            FPSDisplay.instance.Toggle();
        });
        AddButtonClickListener("SkipTutorialButton", () =>
        {
            StorageManager.Clear();
            StorageManager.StoreTutorialState(TutorialStorageState.AllDone);
            ResetGame();
        });

        AddButtonClickListener("AdButton", () =>
        {
            VideoAdButton.instance.ShowButtonIfAdsReady();
        });

        AddButtonClickListener("RemoveCheatsButton", () =>
        {
            CheatsButton.instance.Hide();
        });

        AddButtonClickListener("FogButton", () =>
        {
            // The material gets the value from before the step, so successive presses send 0, 0.3,
            // 0.6 and so on; after about ten presses the modulo wraps the stored value back near
            // 0.
            BackgroundManager.instance.backgroundMaterial.SetFloat("_FogIntensity", fogIntensity);
            fogIntensity += 0.3f;
            fogIntensity %= 3f;
        });

        AddButtonClickListener("FreeIapsButton", () =>
        {
            StoreMenu.instance.SetFreeIaps();
        });

        AddButtonClickListener("KillsButton", () =>
        {
            // Adds 1000 to the enemies-destroyed achievement count in a single call.
            Model.instance.GetAchievementsModel().IncreaseCountInt(AchievementType.EnemiesDestroyed, 1000);
        });
    }

    private void ResetGame()
    {
        // The background index is reset first. Start is called right after LoadScene returns, and
        // a non-async LoadScene completes at the end of the frame, so Start runs before the new
        // scene is active.
        BackgroundManager.instance.ResetBackgroundIndex();
        UnityEngine.SceneManagement.SceneManager.LoadScene("startup");
        BackgroundManager.instance.Start();
    }

    protected override bool HasScroll()
    {
        return false;
    }

    public void PostInit()
    {

    }
}
