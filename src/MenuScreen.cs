/*
 * Base MonoBehaviour for UI menu screens that open and close one another through a static
 * registry. SetupMenuScreens must run first. It fills the static screens array from a parent
 * transform and deactivates each entry, and the static Open, Close, CloseAll and GetByName all
 * iterate that array. Opening a screen activates its GameObject and sets activeScreen. When
 * autoOrder is on, it also records the prior currentMenu in previousMenu so that Back and
 * OpenPrevious can return to it. Closing either deactivates at once, or fires the Close trigger
 * and deactivates after closeDuration of unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;


/// <summary>
/// Allow making "menu screen" easily by extending this class
/// </summary>
#region Inspector
[RequireComponent(typeof(RectTransform))]
#endregion
public class MenuScreen : MonoBehaviour
{
    [Header("Contents")]
    public Text title;
    public Text description;

    [Header("Navigation")]
    public Selectable defaultSelectable;

    /// <summary>
    /// When true, the static Open(MenuScreen) closes every other open registered screen before
    /// opening this one.
    /// </summary>
    public bool closePreviousMenu = true;

    public bool autoOpen = false;

    /// <summary>
    /// Only when true does Open update currentMenu and previousMenu; screens with it off leave the
    /// back-history untouched.
    /// </summary>
    public bool autoOrder = true;

    public MenuScreen previousMenu;

    [Header("Animation")]
    public Animator anim;
    public bool resetAlphaOnOpen = true;
    public float closeDuration = 0.24f;

    [Header("Audio")]
    // Audio
    public AudioClip openSound;

    public AudioClip closeSound;

    /// <summary>
    /// Tracks logical open state separately from GameObject activity, which stays on while the
    /// close animation plays.
    /// </summary>
    internal bool open;
    internal CanvasGroup canvasGroup;

    /// <summary>
    /// activeScreen is set by every Open and cleared by every Close, while currentMenu changes only
    /// through autoOrder screens and TestWhipeCurrentMenu, so the two can differ.
    /// </summary>
    public static MenuScreen activeScreen;
    public static MenuScreen currentMenu;


    public static MenuScreen[] screens;

    public virtual void Awake()
    {
        FindComponents();
    }

    public virtual void Start()
    {
        if (autoOpen)
            Open();
    }

    /// <summary>
    /// Fills anim and canvasGroup from this GameObject only when they are unassigned; Open calls it
    /// again, so components added later are still picked up.
    /// </summary>
    private void FindComponents()
    {
        if (!anim)
            anim = GetComponent<Animator>();
        if (!canvasGroup)
            canvasGroup = GetComponent<CanvasGroup>();
    }

    public static void SetupMenuScreens(Transform menuParent)
    {
        // Passing true includes inactive children, so screens already disabled in the scene are
        // still registered.
        screens = menuParent.GetComponentsInChildren<MenuScreen>(true);
        foreach (var s in screens)
            s.gameObject.SetActive(false);
    }

    public virtual void Confirm()
    {
    }

    public virtual void Cancel()
    {
    }

    public void SetCurrent()
    {
        activeScreen = this;
    }

    public virtual void SetCurrent(string menuName)
    {
        activeScreen = GetByName(menuName);
    }

    public virtual void SetCurrent(MenuScreen targetMenu)
    {
        activeScreen = targetMenu;
    }

    public static MenuScreen Open(string targetMenuName, bool useAnimation = true)
    {
        var menu = GetByName(targetMenuName);
        if (menu)
            return Open(menu, useAnimation);
        Debug.LogError("Can't find menu screen " + targetMenuName);
        return null;
    }

    public static MenuScreen Open(MenuScreen targetMenu, bool useAnimation = true)
    {
        // Opening the screen that is already currentMenu does nothing and returns null, so callers
        // must handle a null result.
        if (currentMenu == targetMenu)
            return null;

        if (targetMenu.closePreviousMenu)
            foreach (var m in screens)
            {
                if (m != targetMenu && m.open)
                    m.Close();
            }

        // Opening goes through the screens array, so a target not registered by SetupMenuScreens
        // is not opened, though it is still returned.
        foreach (var s in screens)
            if (s == targetMenu)
                s.Open(useAnimation);

        return targetMenu;
    }

    public static void OpenPrevious()
    {
        if (!currentMenu)
            return;
        currentMenu.Back();
    }

    public virtual void Open(bool useAnimation = true, bool setPreviousMenu = true)
    {
        // The early return keeps the sound, trigger and history update from being applied twice to
        // an open screen.
        if (open)
            return;
        gameObject.SetActive(true);

        open = true;
        activeScreen = this;

        if (defaultSelectable)
            defaultSelectable.Select();

        if (openSound)
        {
            Audio.PlayClip(openSound, 1f);
        }

        FindComponents();

        if (canvasGroup && resetAlphaOnOpen)
            canvasGroup.alpha = 0;

        if (useAnimation && anim)
            anim.SetTrigger("Open");

        if (autoOrder)
        {
            // Back passes false here, so a screen being returned to keeps its own previousMenu;
            // e.g. A opens B (B.previousMenu = A), then B.Back reopens A without making A point
            // back at B.
            if (setPreviousMenu)
                previousMenu = currentMenu;

            currentMenu = this;
        }
    }

    public virtual void Close(bool useAnimation = true)
    {
        // A screen whose GameObject is inactive in the hierarchy is skipped without changing open,
        // which also keeps StartCoroutine from being called on an inactive object.
        if (!open || !gameObject.activeInHierarchy)
            return;

        open = false;
        activeScreen = null;

        if (closeSound)
        {
            Audio.PlayClip(closeSound, 1f);
        }

        if (useAnimation && anim)
        {
            anim.SetTrigger("Close");
            StartCoroutine(ClosingCoroutine());
        }
        else
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits closeDuration of unscaled time, so a zero timeScale does not stall it, and then sets
    /// active to the current open flag. If Open runs mid-wait, the loop exits and the screen stays
    /// active. With 0.24 s at 60 fps, the wait is about 15 frames.
    /// </summary>
    IEnumerator ClosingCoroutine()
    {
        float t = 0f;
        while (t < closeDuration && !open)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        gameObject.SetActive(open);
    }

    public static void Close(string targetMenuName, bool whipeCurrentMenu = false, bool useAnimation = true)
    {
        // Matches by GameObject name and stops at the first hit, so with duplicate names only the
        // first registered screen closes.
        TestWhipeCurrentMenu(whipeCurrentMenu);
        foreach (var screen in screens)
        {
            if (screen.gameObject.name == targetMenuName)
            {
                screen.Close(useAnimation);
                return;
            }
        }
    }

    public static void Close(MenuScreen targetMenu, bool whipeCurrentMenu = false, bool useAnimation = true)
    {
        TestWhipeCurrentMenu(whipeCurrentMenu);
        foreach (var screen in screens)
        {
            if (screen == targetMenu)
            {
                screen.Close(useAnimation);
                return;
            }
        }
    }

    public static void CloseAll(bool whipeCurrentMenu = false, bool useAnimation = true)
    {
        TestWhipeCurrentMenu(whipeCurrentMenu);
        foreach (var screen in screens)
        {
            screen.Close(useAnimation);
        }
    }

    /// <summary>
    /// currentMenu is cleared whenever it has a previousMenu, whatever the flag; the flag also
    /// clears it when there is no previousMenu. A cleared currentMenu lets a later static Open of
    /// that screen proceed instead of returning null.
    /// </summary>
    public static void TestWhipeCurrentMenu(bool whipeCurrentMenu)
    {
        // Whipe history if current menu is second from bottom on hierarchy
        if (currentMenu && currentMenu.previousMenu)
            currentMenu = null;

        if (whipeCurrentMenu)
            currentMenu = null;
    }

    /// <summary>
    /// Linear search by GameObject name, returning the first match or null.
    /// </summary>
    public static MenuScreen GetByName(string targetName)
    {
        foreach (var s in screens)
        {
            if (s.gameObject.name == targetName)
                return s;
        }
        return null;
    }

    public static bool IsOpen(string targetMenuName)
    {
        var menu = GetByName(targetMenuName);
        return menu.open;
    }

    /// <summary>
    /// After closing, previousMenu reopens with its history kept; currentMenu moves back only if
    /// that screen has autoOrder on.
    /// </summary>
    public virtual void Back()
    {
        Close();
        if (previousMenu)
            previousMenu.Open(true, false);
    }
}
