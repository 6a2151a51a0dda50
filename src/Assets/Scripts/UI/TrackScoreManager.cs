/*
 * Drives the per-track HUD labels. Reset shows or hides them by game mode and places them inside
 * the part of the panel the track camera draws to. SetDistance keeps the furthest distance and
 * shows it divided by ten. OverrideDistanceDisplay changes only the shown number, SetGameModeValue
 * fills the remaining-distance or remaining-time readout, and SetLoseFocusLabel toggles a centred
 * message.
 */
using UnityEngine;

public class TrackScoreManager : MonoBehaviour
{
    public float Distance { get; private set; }

    [SerializeField]
    private UILabel score;
    [SerializeField]
    private UILabel gamemodeInfo;
    [SerializeField]
    private UILabel gamemodeValue;
    [SerializeField]
    private UILabel loseFocusLabel;

    private Rect viewportRect;
    private Camera cam;
    /// <summary>
    /// Color.clear marks the label colour as not yet captured. The first full Reset stores the
    /// score label's own colour so a theme tint can be undone later.
    /// </summary>
    private Color defaultScoreColor = Color.clear;

    /// <summary>
    /// Reset the label to 0 and find the viewport rect to center align with it
    /// </summary>
    public void Reset(Camera trackCam, GameMode gamemode)
    {
        gameObject.SetActive(true);
        Distance = 0;

        // GameMode.None hides every label and returns before any positioning. Distance has still
        // been reset to 0.
        if(gamemode == GameMode.None)
        {
            score.enabled = false;
            gamemodeInfo.enabled = false;
            gamemodeValue.enabled = false;
            loseFocusLabel.enabled = false;
            return;
        }
        
        score.enabled = true;
        loseFocusLabel.enabled = false;
        // This call does update the text because Distance was just zeroed and 0 > 0 is false.
        SetDistance(0);
        gamemodeValue.text = string.Empty;
        if (gamemode == GameMode.MPDistanceLimit || gamemode == GameMode.MPTimeLimit)
        {
            gamemodeInfo.enabled = true;
            gamemodeValue.enabled = true;
            gamemodeInfo.text = gamemode == GameMode.MPDistanceLimit ? "DISTANCE REMAINING " : "TIME REMAINING " ;            
        }
        else
        {
            gamemodeInfo.enabled = false;
            gamemodeValue.enabled = false;            
        }

        // Turns the camera's normalised rect into panel units centred on the origin. For example,
        // with a panel width of 1000 and a rect x and width of 0.5, x becomes 0 and width becomes
        // 500, so the view spans 0 to 500.
        viewportRect.x = (trackCam.rect.x * MainMenu.Panel.width) - (MainMenu.Panel.width * 0.5f);
        viewportRect.y = (trackCam.rect.y * MainMenu.Panel.height) - (MainMenu.Panel.height * 0.5f);
        viewportRect.width = trackCam.rect.width * MainMenu.Panel.width;
        viewportRect.height = trackCam.rect.height * MainMenu.Panel.height;

        // The score sits near the view's top-right corner, 40 units in from the right and 20 below
        // the top.
        score.transform.localPosition = new Vector3(viewportRect.xMax - 40f, viewportRect.yMax - 20f, 0f);
        gamemodeInfo.transform.localPosition = new Vector3(viewportRect.center.x + 50f, viewportRect.yMax - 20f, 0f);
        gamemodeValue.transform.localPosition = new Vector3(viewportRect.center.x + 50f, viewportRect.yMax - 20f, 0f);
        loseFocusLabel.transform.localPosition = new Vector3(viewportRect.center.x, viewportRect.center.y + 250f, 0);

        if (defaultScoreColor == Color.clear)
        {
            defaultScoreColor = score.color;
        }

        if (Settings.selectedTheme == Themes.Xmas2015)
        {
            score.color = Colors.Xmas2015Text;
        }
        else
        {
            score.color = defaultScoreColor;
        }
        
    }

    public static int GetDistanceInShownUnits (float distance)
    {
        // Floors a tenth of the distance, so 1234.5 becomes 123.
        return Mathf.FloorToInt(distance * 0.1f);
    }

    /// <summary>
    /// Increase the distance counter if it is greater
    /// </summary>
    public void SetDistance(float distance)
    {
        // Smaller values are ignored, but an equal value still rewrites the text.
        if(Distance > distance)
        {
            return;
        }
        Distance = distance;
        score.text = GetDistanceInShownUnits(distance).ToString();
    }

    /// <summary>
    /// Leaves Distance untouched, so later SetDistance calls still compare against the recorded
    /// maximum.
    /// </summary>
    public void OverrideDistanceDisplay(float distance)
    {
        score.text = GetDistanceInShownUnits(distance).ToString();
    }

    public void SetGameModeValue(float f)
    {
        // The "##0" format rounds to a whole number with at least one digit, so 12.6 shows "13"
        // and 0.2 shows "0".
        gamemodeValue.text = f.ToString("##0");
    }

    public void SetLoseFocusLabel(bool visible, string text)
    {
        loseFocusLabel.enabled = visible;
        loseFocusLabel.text = text;
    }
}
