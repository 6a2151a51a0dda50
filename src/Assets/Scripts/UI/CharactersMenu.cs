/*
 * Builds the character picker's buttons. For each index it instantiates the button prefab,
 * attaches a CharacterButton bound to that character and fills it from the customisation manager's
 * asset. Index -1 becomes a random-choice button with its own icon and layout.
 */
using UnityEngine;

public class CharactersMenu : CustomiseMenu
{
    protected override CustomiseButton InitialiseButton(CustomiseMenu menu, GameObject buttonPrefab, int index)
    {
        CharacterButton cb = (GameObject.Instantiate(buttonPrefab) as GameObject).AddComponent<CharacterButton>();
        cb.myCharacter = (Characters)index;
        cb.Init(menu);
        // Index -1 is the random choice. It has no asset, so its icon, label and highlight are set
        // by hand and it is moved to a local y of 64.
        if (index == -1)
        {
            cb.buttonObject.asset = null;
            cb.buttonObject.icon.sprite2D = CustomisationManager.Instance.randomSprite;
            cb.buttonObject.SetButtonHighlight(Settings.PlayerCharacter == cb.myCharacter, false, newlyUnlockedColour);
            cb.buttonObject.flavourText.text = "RANDOM";
            cb.buttonObject.flavourText.enabled = true;
            cb.buttonObject.icon.bottomAnchor.Set(0.445f, 14);
            cb.buttonObject.icon.topAnchor.Set(0.885f, -14);
            cb.buttonObject.transform.localPosition = new Vector3(cb.buttonObject.transform.localPosition.x, 64f, cb.buttonObject.transform.localPosition.z);
        }
        else
        {
            cb.buttonObject.SetData(CustomisationManager.GetCharacter(cb.myCharacter));

            // Only these characters get custom icon anchors; every other character keeps the
            // prefab's anchors.
            if(cb.myCharacter == Characters.Xmas2015SantaSki ||cb.myCharacter == Characters.Xmas2015Reindeer)
            {
                cb.buttonObject.icon.bottomAnchor.Set(0.445f, 14);
                cb.buttonObject.icon.topAnchor.Set(0.885f, -14);
            }
            else if(cb.myCharacter == Characters.Xmas2015Santa)
            {
                cb.buttonObject.icon.bottomAnchor.Set(0.345f, 14);
                cb.buttonObject.icon.topAnchor.Set(0.785f, -14);
            }
        }
        
        return cb;
    }

    protected override int GetLength()
    {
        // The menu asks for one button per character value below MAX.
        return (int)Characters.MAX;
    }
}
