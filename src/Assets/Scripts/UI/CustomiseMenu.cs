/*
 * Base class for a scrollable grid of customisation buttons. Subclasses give the item count and
 * build each button. Init makes one extra slot for index -1 and lays the buttons out. Update then
 * scrolls the container by touch drag or mouse wheel every frame. Pressing left moves navigation
 * from the general keyboard menu to this grid, where arrows or the stick move a highlighted index
 * with a hold-repeat delay; confirm clicks that button and cancel hands control back. The static
 * enteredFromMain records where the customise screens were entered from, so BackToGame knows where
 * to return.
 */
using UnityEngine;

public abstract class CustomiseMenu : MenuBase
{
    public static bool enteredFromMain;

    [SerializeField]
    private Transform container;
    [SerializeField]
    private GameObject buttonPrefab;
    protected CustomiseButton[] buttons;
    /// <summary>
    /// Vertical scroll offset that Update writes to the container's y. Reposition also uses it as a
    /// temporary while placing buttons.
    /// </summary>
    private float scroll;
    private Vector3 containerPos;
    private Vector2 buttonSpacing;
    /// <summary>
    /// After Reposition this holds the number of full rows of visible buttons, not the number of
    /// buttons, and it sets the scroll limits in Update.
    /// </summary>
    private int visibleCount;
    private float scrollScale = 1f;
    private Vector3 lastMousPos;
    private int columns = 1;
    public Color newlyUnlockedColour = Color.cyan;
    public float buttonHoldRepeatSpeed = 2f;
    [HideInInspector]
    public CustomiseButtonObject lastSelected;
    /// <summary>
    /// Index into buttons of the keyboard or controller highlight. Clicking a button also moves it
    /// there, through SetLastSelected.
    /// </summary>
    private int currentIndex;
    private int selectedIndex;
    /// <summary>
    /// Seconds left before a held direction may move the highlight again.
    /// </summary>
    private float controllerResetTimer;
    private bool isCustomiseSectionControlled;

    protected abstract int GetLength();
    protected abstract CustomiseButton InitialiseButton(CustomiseMenu menu, GameObject buttonPrefab, int index);

    public override void Init()
    {
        base.Init();

        if(DeviceInfo.IsLandscapeDisplay)
        {
            columns = 3;
        }

        scrollScale = 3f;
        // Holds one more slot than GetLength because slot 0 is built with index -1, so buttons[i]
        // stands for item i - 1.
        buttons = new CustomiseButton[GetLength() + 1];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = InitialiseButton(this, buttonPrefab, i - 1);
            buttons[i].Select(false);
            buttons[i].transform.parent = container;
            buttons[i].transform.localScale = Vector3.one;
        }
        // Spacing comes from the first button's highlight size plus 100, so all buttons are
        // treated as the same size. The extra slot makes sure that index 0 exists.
        buttonSpacing = new Vector2(buttons[0].buttonObject.highlight.width + 100, buttons[0].buttonObject.highlight.height + 100);
        Reposition();
    }

    public void Reposition()
    {
        visibleCount = 0;
        containerPos = Vector3.zero;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Changes the active state only when it disagrees with IsHidden, so no SetActive call
            // is made when nothing changes.
            if (buttons[i].gameObject.activeSelf == buttons[i].IsHidden)
            {
                buttons[i].gameObject.SetActive(!buttons[i].IsHidden);
            }

            if (buttons[i].IsHidden)
            {
                continue;
            }

            // Rows run downward. With 3 columns, the fifth visible button (visibleCount 4) is on
            // row 1, at y = -buttonSpacing.y.
            scroll = (visibleCount / columns) * buttonSpacing.y;
            containerPos.y = -scroll;
            // Centres each row. With 3 columns and a spacing.x of 200, the step is 225: the first
            // column sits at -225, the second at 0 and the third at 225.
            containerPos.x = ((-buttonSpacing.x - 25f) * (columns - 1) * 0.5f) + ((buttonSpacing.x + 25f) * (visibleCount % columns));

            buttons[i].transform.localPosition = containerPos;
            visibleCount++;
        }
        // Integer division drops a partial row. For example, 7 visible buttons in 3 columns give
        // 2.
        visibleCount = visibleCount / columns;
    }

    protected override void ScreenOpening()
    {
        base.ScreenOpening();
        containerPos = Vector3.zero;
        containerPos.z = 10f;
        container.transform.localPosition = containerPos;
        RefreshLockedStates();
        // This value is below any allowed scroll, so the next Update replaces it with the lower
        // clamp, or with the centred value when there are few rows.
        scroll = -500f;
    }

    protected override void ScreenClosed()
    {
        base.ScreenClosed();
        CustomisationManager.CheckUnlocks();
    }

    public override void Update()
    {
        base.Update();

        // scrolling
        if (InputManager.IsMouseDown())
        {
            if (Input.touchCount > 0)
            {
                // A touch drag adds the finger's vertical movement times scrollScale, which Init
                // sets to 3.
                scroll += Input.touches[0].deltaPosition.y * scrollScale;
            }
        }
        else
        {
            // The wheel axis is scaled by 2500 and subtracted, so scrolling the wheel up lowers
            // the offset.
            scroll -= Input.GetAxis("Mouse ScrollWheel") * 2500;
        }

        // With more than 3 rows, scroll is held between spacing.y + 50 and spacing.y * (rows - 2)
        // - 50. For example, spacing.y 300 and 6 rows give 350 to 1150. With fewer rows it is
        // fixed at the centre, so 3 rows give spacing.y.
        if (visibleCount > 3)
        {
            if (scroll < buttonSpacing.y + 50f)
            {
                scroll = buttonSpacing.y + 50f;
            }
            else if (scroll > buttonSpacing.y * (visibleCount - 2) - 50f)
            {
                scroll = buttonSpacing.y * (visibleCount - 2) - 50f;
            }
        }
        else
        {
            scroll = buttonSpacing.y * ((visibleCount - 1) * 0.5f);
        }

        containerPos.x = -100f;
        containerPos.y = scroll;
        container.transform.localPosition = containerPos;

        if (isCustomiseSectionControlled)
        {
            KeyboardControllerInput();

            //ENTER
            if (InputManager.IsAnyInState(InputState.Pressed, GameButtons.Confirm) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            {
                // Confirm sends OnClick to the highlighted button's UIButton, then hands
                // navigation back.
                buttons[currentIndex].GetComponent<UIButton>().SendMessage("OnClick", true);
                ExitCustomisationControlSection();
            }
            //ESC
            else if (InputManager.IsAnyInState(InputState.Released, GameButtons.Cancel) || Input.GetKeyUp(KeyCode.Escape))
            {
                ExitCustomisationControlSection();
            }
        }
        //LEFT
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("ControllerX") < -0.75f)
        {
            // Left, while the grid does not have control, turns off the general keyboard
            // navigation and gives control to the grid.
            navigableByKeyboard = false;
            isCustomiseSectionControlled = true;

            SelectNavigableButton(-1);
            DeselectHoveredButton();
            SelectNavigableButton(-1);
        }
    }

    private void ExitCustomisationControlSection()
    {
        // Clears the hover state on the highlighted button so no highlight is left behind once
        // control leaves the grid.
        buttons[currentIndex].GetComponent<UIButton>().SendMessage("OnHover", false);
        isCustomiseSectionControlled = false;
        navigableByKeyboard = true;
        SelectNavigableButton(false);
    }

    private void KeyboardControllerInput()
    {
        // Controller/keyboard input
        if (!Input.GetKey(KeyCode.UpArrow) && !Input.GetKey(KeyCode.DownArrow) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow) && Mathf.Abs(Input.GetAxis("ControllerX")) < 0.25f && Mathf.Abs(Input.GetAxis("ControllerY")) < 0.25f)
        {
            // When no direction is held the timer is zeroed, so the next press moves the highlight
            // at once.
            controllerResetTimer = 0.0f;
        }
        else
        {
            // While a direction is held the timer counts down. Together with the reset after a
            // move, a held direction repeats buttonHoldRepeatSpeed times per second, so the
            // default of 2 gives one move every 0.5 s.
            controllerResetTimer -= Time.deltaTime;
        }

        if (controllerResetTimer <= 0.0f)
        {
            int lastIndex = currentIndex;

            // Vertical input is checked before horizontal. Up and down move by a whole row, which
            // is columns places in the flat array.
            if (Input.GetKey(KeyCode.UpArrow) || Input.GetAxis("ControllerY") > 0.75f)
            {
                currentIndex -= columns;
            }
            else if (Input.GetKey(KeyCode.DownArrow) || Input.GetAxis("ControllerY") < -0.75f)
            {
                currentIndex += columns;
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetAxis("ControllerX") < -0.75f)
            {
                currentIndex--;
            }
            else if (Input.GetKey(KeyCode.RightArrow) || Input.GetAxis("ControllerX") > 0.75f)
            {
                currentIndex++;
            }

            // The index is passed through MathsFunctions.mod against buttons.Length before it is
            // used to index buttons.
            currentIndex = MathsFunctions.mod(currentIndex, buttons.Length);

            // Only an actual move restarts the repeat timer and moves the hover from the old
            // button to the new one.
            if (currentIndex != lastIndex)
            {
                controllerResetTimer = 1.0f / buttonHoldRepeatSpeed;
                buttons[lastIndex].GetComponent<UIButton>().SendMessage("OnHover", false);
                buttons[currentIndex].GetComponent<UIButton>().SendMessage("OnHover", true);

                // Reposition set each button's y to -row * spacing.y, so negating it gives that
                // row's scroll. Update then clamps the value.
                scroll = -buttons[currentIndex].transform.localPosition.y;
            }
        }
    }

    /// <summary>
    /// Set the last selected button.
    /// </summary>
    /// <param name="btn">Button script.</param>
    public void SetLastSelected (CustomiseButtonObject btn)
    {
        // The previous button is deselected only when it differs from the new one, so choosing the
        // same button again does not switch it off.
        if (lastSelected != null && lastSelected != btn)
        {
            lastSelected.Select(false);
        }
        lastSelected = btn;

        for (int i = 0; i < buttons.Length; i++)
        {
            // Syncs currentIndex to the clicked button so keyboard navigation carries on from it.
            // If no match is found, currentIndex stays as it was.
            if (buttons[i].Equals(btn.customiseButton))
            {
                currentIndex = i;
                break;
            }
        }
    }

    
    protected void RefreshLockedStates()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].RefreshLockedState();
        }
        // Reposition runs afterwards so the layout and the row count reflect the refreshed
        // buttons.
        Reposition();
    }

    public void ToCustomiseCharacters()
    {
        SetEnteredFrom();
        UIStateManager.SwitchScreen(UIMenus.Characters);
    }

    public void ToCustomiseTrails()
    {
        SetEnteredFrom();
        UIStateManager.SwitchScreen(UIMenus.Trails);
    }

    public void ToCustomiseThemes()
    {
        SetEnteredFrom();
        UIStateManager.SwitchScreen(UIMenus.Themes);
    }

    // Entering from outside the customise screens: Back returns there
    private static void SetEnteredFrom()
    {
        // Moving between customise screens leaves the flag as it was, so the first screen of entry
        // decides where Back goes.
        if (!(UIStateManager.GetMenu(UIStateManager.CurrentMenu) is CustomiseMenu))
        {
            enteredFromMain = UIStateManager.CurrentMenu == UIMenus.MainMenu;
        }
    }

    public void BackToGame()
    {
        // Any entry point other than the main menu leads back to the end-level screen.
        if (enteredFromMain)
        {
            UIStateManager.SwitchScreen(UIMenus.MainMenu);
        }
        else
        {
            UIStateManager.SwitchScreen(UIMenus.EndLevelScreen);
        }
    }
}
