/*
 * Trail customisation screen. It builds one TrailButton per trail by adding the component to
 * copies of the prefab, plus a leading RANDOM button for index -1 that has no asset, a shared
 * random sprite, adjusted icon anchors and its own height.
 */
using UnityEngine;

public class TrailsMenu : CustomiseMenu
{
    protected override CustomiseButton InitialiseButton(CustomiseMenu menu, GameObject buttonPrefab, int index)
    {
        TrailButton cb = (GameObject.Instantiate(buttonPrefab) as GameObject).AddComponent<TrailButton>();
        // The index is cast straight to TrailType, so slot 0 holds (TrailType)(-1), the random
        // choice.
        cb.myTrail = (TrailType)index;
        cb.Init(menu);
        if (index == -1)
        {
            cb.buttonObject.asset = null;
            cb.buttonObject.icon.sprite2D = CustomisationManager.Instance.randomSprite;
            cb.buttonObject.SetButtonHighlight(false, false, newlyUnlockedColour);
            cb.buttonObject.flavourText.text = "RANDOM";
            cb.buttonObject.flavourText.enabled = true;
            cb.buttonObject.icon.bottomAnchor.Set(0.445f, 14);
            cb.buttonObject.icon.topAnchor.Set(0.885f, -14);
            // Only the y of the random button's object is changed, to 64. Its x and z are kept.
            cb.buttonObject.transform.localPosition = new Vector3(cb.buttonObject.transform.localPosition.x, 64f, cb.buttonObject.transform.localPosition.z);
        }
        else
        {
            cb.buttonObject.SetData(CustomisationManager.GetTrail(cb.myTrail));
        }
        return cb;
    }

    protected override int GetLength()
    {
        // Base Init turns this into 10 buttons, with indices -1 through 8.
        return 9;
    }
}
