/*
 * An animated bottom panel that hosts one menu at a time. It reparents the menu's
 * SlideUpMenuComponent under itself and moves the field up or down as it opens or closes. Opened
 * and closed are read from the Animator's current state name, and stillness is read from the
 * anchored y. ToggleIfAble opens, closes or swaps menus only while the panel is still.
 * OnCloseAnimationEnd hides the hosted menu and forgets it.
 */
using UnityEngine;

public class SlideUpPanel : IxdeniaBehaviour 
{
	public static SlideUpPanel instance;

    /// <summary>
    /// The anchored y given to a hosted menu inside the panel.
    /// </summary>
    private const float MENU_Y = 113.2f;
    /// <summary>
    /// IsStill compares the anchored y exactly with these two rest values. Any other value counts
    /// as moving.
    /// </summary>
    private const float PANEL_TOP_Y = 105;
    private const float PANEL_BOTTOM_Y = -69.5f;

    private Animator animator;
    private SlideUpMenuComponent slideUpMenu;

    void Start()
    {
        animator = GetComponent<Animator>();
        animator.speed = 1.5f;

        AddButtonClickListener("ExitButton", () =>
        {
            if (IsOpened())
            {
                CloseAndMoveFieldDown();
                AudioManager.PlaySound(SoundEffectName.open_menu);
            }
        });
        // The button's own click sound is off because the listener plays open_menu itself, and
        // only when the panel was open.
        GetButton("ExitButton").GetComponent<IxdeniaButton>().playClickSound = false;
    }

    public void SetAndPlaceMenu(SlideUpMenuComponent menu)
    {
        if (slideUpMenu != null)
        {
            // The previous menu is detached to the scene root with its world position kept. It is
            // not hidden here.
            slideUpMenu.transform.SetParent(null, true);
        }
        slideUpMenu = menu;
        menu.transform.SetParent(transform, true);
        IxdeniaUtils.SetAnchoredPosition(menu.transform, new Vector2(0, MENU_Y));
    }

    public void OpenAndMoveFieldUp()
    {
        animator.SetTrigger("Open");
        Menu.MoveFieldUp();
    }

    public void CloseAndMoveFieldDown()
    {
        animator.SetTrigger("Close");
        Menu.MoveFieldDown();
    }

    public bool IsOpened()
    {
        if (animator == null)
        {
            // Throws if called before Start has fetched the animator.
            throw new UnityException();
        }
        return animator.GetCurrentAnimatorStateInfo(0).IsName("SlideUpPanelOpened");
    }

    public bool IsClosed()
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName("SlideUpPanelClosed");
    }

    public bool IsStill()
    {
        var y = IxdeniaUtils.GetAnchoredPosition(transform).y;
        return y == PANEL_TOP_Y || y == PANEL_BOTTOM_Y;
    }

    public SlideUpMenuComponent GetSlideUpMenu()
    {
        return slideUpMenu;
    }

    public Menu GetMenu()
    {
        if (slideUpMenu == null)
        {
            return null;
        }
        return slideUpMenu.GetComponent<Menu>();
    }

    private void OnCloseAnimationEnd()
    {
        GetMenu().Hide();
        slideUpMenu = null;
    }

    public void ToggleIfAble(Menu menu)
    {
        if (IsStill())
        {
            AudioManager.PlaySound(SoundEffectName.open_menu);

            // Opening from closed first hides the achievements and settings menus if they are on.
            if (IsClosed())
            {
                if (AchievementsMenu.instance.IsOn())
                {
                    AchievementsMenu.instance.Hide();
                }
                if (SettingsMenu.instance.IsOn())
                {
                    SettingsMenu.instance.Hide();
                }

                SetAndPlaceMenu(menu.GetComponent<SlideUpMenuComponent>());
                OpenAndMoveFieldUp();
                menu.Show();
                InstructionsSign.instance.OnAnotherMenuOpened();
            }
            else if (instance.IsOpened())
            {
                if (menu == instance.GetMenu())
                {
                    CloseAndMoveFieldDown();
                }
                else
                {
                    // While the panel is open, choosing another menu hides the old one and shows
                    // the new one without running the animation.
                    GetMenu().Hide();
        			SetAndPlaceMenu(menu.GetComponent<SlideUpMenuComponent>());
                    menu.Show();
                }
            }
        }
    }
}
