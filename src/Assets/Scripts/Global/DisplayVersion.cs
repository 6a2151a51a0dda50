/*
 * On enable, fills the label with a version string, adds a premium line when that setting is on,
 * and destroys the object.
 */
using UnityEngine;

public class DisplayVersion : MonoBehaviour 
{
	private UILabel label;
	
	void OnEnable ()
	{
        Destroy(gameObject);

		label = GetComponent<UILabel>();
		
		label.text = "v" + 1f.ToString("0.##");

        if (Settings.Premium)
            label.text += "\nPREMIUM";

		Destroy(this);
	}
}
