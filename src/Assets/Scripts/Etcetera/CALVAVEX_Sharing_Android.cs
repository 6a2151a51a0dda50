/*
 * Sends the shared sharing calls to the Etcetera Android plugin: the native share sheet, the email
 * composer and saving an image to the gallery. It also sets the plugin's alert dialog theme once,
 * during initialisation.
 */
using System;
using UnityEngine;

public class CALVAVEX_Sharing_Android : CALVAVEX_Sharing
{
    #region Internal Functions

    protected override void L_Initialise()
    {
        EtceteraAndroid.setAlertDialogTheme(2);
    }

    protected override void L_ShareSocial(string title, string body, string imagePath)
    {
        // An empty image path is passed as null, so the share sheet is shown with no attachment.
        if (String.IsNullOrEmpty(imagePath))
        {
            EtceteraAndroid.shareWithNativeShareIntent(body, title, "Share your score...", null);
        }
        else
        {
            EtceteraAndroid.shareWithNativeShareIntent(body, title, "Share your score...", imagePath);
        }
    }

    protected override void L_ShareViaEmail(string recipient, string title, string body, string imagePath)
    {
        EtceteraAndroid.showEmailComposer(recipient, title, body, true, imagePath);
    }

    protected override void L_SaveToPhotoGallery(string imagePath)
    {
        EtceteraAndroid.saveImageToGallery(imagePath, "Screenshot");
        // The message is logged only when the wrapper log level is at least ForceAlways.
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.ForceAlways)
        {
            Debug.Log("CALVAVEX Social: Save Image - Image saved to gallery");
        }
    }

    #endregion
}
