/*
 * Keeps the lock state of every character, trail and theme asset and resolves the player's chosen
 * or random picks to concrete assets. Each asset array is indexed by its enum's integer value.
 * Lock states are loaded from PlayerPrefs in Awake and saved in OnDestroy as one string. Loading
 * ends with CheckUnlocks, which promotes entries to Unlocked or Unlockable and shows or hides the
 * alert objects. Theme changes go through SetTheme, which also refreshes the main menu and the
 * moon's trail theme. A theme override can be queued by SetOverrideTheme and applied later by
 * CheckOverrides.
 */
using System;
using UnityEngine;

/// <summary>
/// Manages all customisation drops
/// </summary>
public class CustomisationManager : MonoSingleton<CustomisationManager>
{
    public Color customisableBGLocked;
    public Color customisableBGUnlocked;
    public Sprite lockedSprite;
    public Sprite randomSprite;
    [SerializeField]
    CustomisationAsset[] characters;
    [SerializeField]
    CustomisationAsset[] trails;
    [SerializeField]
    ThemeAsset[] themes;
    /// <summary>
    /// Set when a queued override theme is waiting; CheckOverrides reads it together with
    /// chosenOverrideTheme.
    /// </summary>
    public static bool overrideThemeOnce = false;
    private static Themes chosenOverrideTheme;
    [SerializeField]
    GameObject[] newUnlockAlerts;
    [SerializeField]
    GameObject[] characterUnlockAlerts;
    [SerializeField]
    GameObject[] trailUnlockAlerts;
    [SerializeField]
    GameObject[] themeUnlockAlerts;

    #region gets/wrappers
    public static ThemeAsset ThemeAssets
    {
        get
        {
            // Indexes by the stored setting directly, so no random resolution happens here, unlike
            // GetTheme.
            return Instance.themes[(int)Settings.selectedTheme];
        }
    }

    public static ThemeAsset NormalThemeAssets
    {
        get
        {
            return Instance.themes[(int)Themes.Normal];
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Loading runs at startup and saving runs on destroy, so lock changes made in between
        // persist across sessions.
        LoadCustomisables();
    }

    void OnDestroy()
    {
        SaveCustomisables();
    }

    public static CustomisationAsset GetCharacter()
    {
        return GetCharacter(Settings.PlayerCharacter);
    }

    /// <summary>
    /// A concrete character maps straight to its array slot. Random is first turned into a real
    /// character that is not locked.
    /// </summary>
    public static CustomisationAsset GetCharacter(Characters c)
    {
        if (c == Characters.Random)
        {
            // Range with int arguments excludes the upper bound. The loop steps down from the roll
            // until it reaches an entry that is not Locked, and it stops at Normal regardless of
            // state. For example, if the roll is 5 and 5 and 4 are locked but 3 is unlocked, the
            // result is 3.
            c = (Characters)UnityEngine.Random.Range(0, (int)Characters.MAX);
            while(c != Characters.Normal && CustomisationManager.GetLockState(c) == LockState.Locked)
            {
                c--;
            }
        }
        return Instance.characters[(int)c];
    }

    public static CustomisationAsset GetTrail()
    {
        return GetTrail(Settings.PlayerTrail);
    }

    public static CustomisationAsset GetTrail(TrailType t)
    {
        if (t == TrailType.Random)
        {
            // Rolls 0 to 8, then walks down past locked trails as GetCharacter does.
            t = (TrailType)UnityEngine.Random.Range(0, 9);
            while (t != TrailType.Normal && CustomisationManager.GetLockState(t) == LockState.Locked)
            {
                t--;
            } 
        }
        return Instance.trails[(int)t];
    }

    public static ThemeAsset GetTheme()
    {
        return GetTheme(Settings.selectedTheme);
    }

    public static ThemeAsset GetTheme(Themes t)
    {
        if (t == Themes.Random)
        {
            // Rolls 0 to 6, then walks down past locked themes, stopping at Normal.
            t = (Themes)UnityEngine.Random.Range(0, 7);
            while (t != Themes.Normal && CustomisationManager.GetLockState(t) == LockState.Locked)
            {
                t--;
            }
        }
        return Instance.themes[(int)t];
    }

    public static LockState GetLockState(Characters c)
    {
        // Random always counts as unlocked so its button is always selectable.
        if (c == Characters.Random)
        {
            return LockState.Unlocked;
        }
        
        // Values at or beyond MAX have no asset and report Locked instead of indexing past the
        // array.
        if (c >= Characters.MAX)
        {
            return LockState.Locked;
        }
        return Instance.characters[(int)c].lockState;
    }

    public static LockState GetLockState(TrailType t)
    {
        if (t == TrailType.Random)
        {
            return LockState.Unlocked;
        }
        return Instance.trails[(int)t].lockState;
    }

    public static LockState GetLockState(Themes t)
    {
        if (t == Themes.Random)
        {
            return LockState.Unlocked;
        }
        return Instance.themes[(int)t].lockState;
    }

    /// <summary>
    /// Random has no asset, so it is ignored. Every other change also logs an analytics event named
    /// after the enum value, and this includes calls from CheckUnlocks.
    /// </summary>
    public static void SetLockState(Characters c, LockState state)
    {
        if (c == Characters.Random)
        {
            return;
        }
        Instance.characters[(int)c].lockState = state;
        CALVAVEX_Analytics.LogEvent("unlock-character", false, "CHARACTER", Enum.GetName(typeof(Characters), c));
    }

    public static void SetLockState(TrailType t, LockState state)
    {
        if (t == TrailType.Random)
        {
            return;
        }
        Instance.trails[(int)t].lockState = state;
        CALVAVEX_Analytics.LogEvent("unlock-trail", false, "TRAIL", Enum.GetName(typeof(TrailType), t));
    }

    public static void SetLockState(Themes t, LockState state)
    {
        if (t == Themes.Random)
        {
            return;
        }
        Instance.themes[(int)t].lockState = state;
        CALVAVEX_Analytics.LogEvent("unlock-theme", false, "THEME", Enum.GetName(typeof(Themes), t));
    }

    public static void SetTheme()
    {
        // A random selection is resolved here to one concrete theme. That theme is then written
        // back to the setting through SetTheme(Themes), so the setting no longer holds Random
        // afterwards.
        if (Settings.selectedTheme == Themes.Random)
        {
            Themes t = (Themes)UnityEngine.Random.Range(0, 7);
            while (t != Themes.Normal && CustomisationManager.GetLockState(t) == LockState.Locked)
            {
                t--;
            }
            CustomisationManager.SetTheme(t);
        }
        else
        {
            CustomisationManager.SetTheme(Settings.selectedTheme);
        }
    }
    #endregion gets/wrappers

    /// <summary>
    /// Sets the current theme.
    /// </summary>
    /// <param name="theme">Id of the theme.</param>
    public static void SetTheme(Themes theme)
    {
        Settings.selectedTheme = theme;
        // Any value outside 0 to 6, such as a negative one, is replaced with Normal.
        if ((int)Settings.selectedTheme < 0 || (int)Settings.selectedTheme >= 7)
        {
            Settings.selectedTheme = Themes.Normal;
        }
        (UIStateManager.GetMenu(UIMenus.MainMenu) as MainMenu).SetTheme();
        MonoSingleton<UIMoon>.Instance.SetTrailTheme();

        // This uses the argument rather than the clamped setting. Picking the Xmas theme while the
        // player has a non-Xmas character switches the player to the ski character.
        if(theme == Themes.Xmas2015 && Settings.PlayerCharacter != Characters.Xmas2015Reindeer && Settings.PlayerCharacter != Characters.Xmas2015Santa && Settings.PlayerCharacter != Characters.Xmas2015SantaSki)
        {
            Settings.PlayerCharacter = Characters.Xmas2015SantaSki;
        }
    }

    /// <summary>
    /// Save the lock states of the character, trails and themes to prefs, so they can be retrieved in future
    /// </summary>
    public static void SaveCustomisables()
    {
        // Writes a tag followed by one digit per entry, each digit being the integer LockState.
        // For example, three characters with states 0, 1 and 2 would start the string as ":c:012",
        // and the trail and theme sections follow.
        string locks = ":c:";
        for (int i = 0; i < (int)Characters.MAX; i++)
        {
            locks += (int)Instance.characters[i].lockState;
        }

        locks += ":t:";
        for (int i = 0; i < 9; i++)
        {
            locks += (int)Instance.trails[i].lockState;
        }

        locks += ":z:";
        for (int i = 0; i < 7; i++)
        {
            locks += (int)Instance.themes[i].lockState;
        }

        PlayerPrefs.SetString("customise", locks);
    }

    /// <summary>
    /// Loads the lock states of the character, trails and themes from prefs
    /// </summary>
    public static void LoadCustomisables()
    {
        // With no saved string the loop does nothing, so the serialized lock states stay in place
        // before CheckUnlocks runs.
        string lockString = PlayerPrefs.GetString("customise", string.Empty);
        bool loadCharacters = false;
        bool loadTrails = false;
        bool loadThemes = false;
        int start = 0;
        for (int i = 0; i < lockString.Length; i++)
        {
            if(lockString[i] == ':')
            {
                loadCharacters = false;
                loadTrails = false;
                loadThemes = false;
                // The character after a colon names the section. An unknown letter leaves all
                // three flags false, so the digits after it are skipped.
                if(lockString[i + 1] == 'c')
                {
                    loadCharacters = true;
                }
                else if(lockString[i+1] == 't')
                {
                    loadTrails = true;
                }
                else if (lockString[i + 1] == 'z')
                {
                    loadThemes = true;
                }
                // Skips the tag and its closing colon, and the loop's i++ then lands on the first
                // digit, so i - start is the array index. For ":c:01", i goes to 2, start is 3,
                // and indices 3 and 4 fill characters 0 and 1.
                i += 2;
                start = i + 1;
            }
            else if(loadCharacters)
            {
                // Each state must be a single decimal digit, because only one character is parsed
                // per entry.
                Instance.characters[i - start].lockState = (LockState)(int.Parse(lockString[i].ToString()));
            }
            else if(loadTrails)
            {
                Instance.trails[i - start].lockState = (LockState)(int.Parse(lockString[i].ToString()));
            }
            else if(loadThemes)
            {
                Instance.themes[i - start].lockState = (LockState)(int.Parse(lockString[i].ToString()));
            }
        }
        // Re-evaluating after loading lets newly met conditions and the alerts reflect the saved
        // states.
        CheckUnlocks();
    }

    /// <summary>
    /// Go through characters, trails and themes and see if they can be unlocked based on distance reached
    /// </summary>
    public static void CheckUnlocks()
    {
        bool cUnlocked = false;
        bool tUnlocked = false;
        bool thUnlocked = false;
        //default unlocked
        for (int i = 0; i < Instance.characters.Length; i++)
        {
            if (Instance.characters[i].lockState == LockState.Locked)
            {
                // A distance condition of 0 means the entry starts unlocked, so it skips the
                // Unlockable step and the alert.
                if (Instance.characters[i].unlockCondition == UnlockCondition.Distance && Instance.characters[i].distance == 0)
                {
                    CustomisationManager.SetLockState((Characters)i, LockState.Unlocked);
                }
                else if (Instance.characters[i].CanUnlock())
                {
                    CustomisationManager.SetLockState((Characters)i, LockState.Unlockable);
                    cUnlocked = true;
                }
            }
            else if (Instance.characters[i].lockState == LockState.Unlockable)
            {
                cUnlocked = true;
            }
        }

        for (int i = 0; i < Instance.trails.Length; i++)
        {
            if (Instance.trails[i].lockState == LockState.Locked)
            {
                if (Instance.trails[i].unlockCondition == UnlockCondition.Distance && Instance.trails[i].distance == 0)
                {
                    CustomisationManager.SetLockState((TrailType)i, LockState.Unlocked);
                }
                else if (Instance.trails[i].CanUnlock())
                {
                    CustomisationManager.SetLockState((TrailType)i, LockState.Unlockable);
                    tUnlocked = true;
                }
            }
            else if (Instance.trails[i].lockState == LockState.Unlockable)
            {
                tUnlocked = true;
            }
        }

        for (int i = 0; i < Instance.themes.Length; i++)
        {
            if (Instance.themes[i].lockState == LockState.Locked)
            {
                if (Instance.themes[i].unlockCondition == UnlockCondition.Distance && Instance.themes[i].distance == 0)
                {
                    CustomisationManager.SetLockState((Themes)i, LockState.Unlocked);
                }
                else if (Instance.themes[i].CanUnlock())
                {
                    CustomisationManager.SetLockState((Themes)i, LockState.Unlockable);
                    // When the Xmas theme becomes unlockable, it is queued as the override theme.
                    if (i == (int)Themes.Xmas2015)
                    {
                        SetOverrideTheme(Themes.Xmas2015);
                    }
                    thUnlocked = true;
                }
            }
            else if (Instance.themes[i].lockState == LockState.Unlockable)
            {
                thUnlocked = true;
            }
        }

        // Enable ulockable alert gameobjects
        SetUnlockAlert(cUnlocked || tUnlocked || thUnlocked, Instance.newUnlockAlerts);
        // The general alert shows if any category has something unlockable, and each category
        // alert shows only for its own category.
        SetUnlockAlert(cUnlocked, Instance.characterUnlockAlerts);
        SetUnlockAlert(tUnlocked, Instance.trailUnlockAlerts);
        SetUnlockAlert(thUnlocked, Instance.themeUnlockAlerts);
    }

    /// <summary>
    /// Theme to be overriden after the new theme has been set
    /// </summary>
    /// <param name="theme"></param>
    public static void SetOverrideTheme(Themes theme)
    {
        // Only stores the theme; nothing is applied until CheckOverrides runs.
        overrideThemeOnce = true;
        chosenOverrideTheme = theme;
    }

    /// <summary>
    /// Set theme functionality after new theme has been set
    /// </summary>
    public static void CheckOverrides ()
    {
        if(overrideThemeOnce)
        {
            // This goes through SetTheme, so clamping, menu refresh and the character switch all
            // apply.
            CustomisationManager.SetTheme(chosenOverrideTheme);
        }
    }

    /// <summary>
    /// Enable/Disable a set of game objects for unlock alerts
    /// </summary>
    /// <param name="visible">Enabled or Disabled</param>
    /// <param name="gos">GameObject array</param>
    public static void SetUnlockAlert(bool visible, GameObject[] gos)
    {
        for (int i = 0; i < gos.Length; i++)
        {
            // Every object in the array gets the same active state.
            gos[i].SetActive(visible);
        }
    }
}
