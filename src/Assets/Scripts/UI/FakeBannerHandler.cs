/*
 * Opens a fixed external link through MainMenu.FollowLink when GotoLink is called.
 */
using UnityEngine;

public class FakeBannerHandler : MonoBehaviour
{
    public void GotoLink()
    {
        MainMenu.FollowLink("https://twitter.com/examplemaker");
    }
}
