/*
 * Hands the stored screenshot, set by other code, to CALVAVEX_Sharing. Both share methods send the
 * same title, body and texture.
 */
using UnityEngine;

// Shares the end-of-run screenshot, through CALVAVEX_Sharing
public class SharingHack : MonoSingleton<SharingHack>
{
    [HideInInspector]
    public Texture2D shareTexture;

    public void ShareTwitter(string title, string body)
    {
        CALVAVEX_Sharing.ShareSocial(title, body, shareTexture);
    }

    public void ShareFacebook(string title, string body)
    {
        CALVAVEX_Sharing.ShareSocial(title, body, shareTexture);
    }

    public void SaveToPhotoGallery()
    {
        CALVAVEX_Sharing.SaveToPhotoGallery(shareTexture);
    }
}
