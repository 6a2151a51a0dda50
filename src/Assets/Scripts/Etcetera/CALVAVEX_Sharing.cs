/*
 * Provides static entry points for social sharing, email sharing and saving to the photo gallery.
 * Every entry point lazily creates a single platform instance through CALVAVEXWrappersCore and
 * forwards the call to that instance's protected virtual L_ methods. Texture overloads first write
 * the image to a PNG file and then call the path-based overloads. The base class's virtual methods
 * only log that no plugin is present, so all real behaviour comes from the subclass that Init
 * installs.
 */
using System.IO;
using System.Linq;
using UnityEngine;

public class CALVAVEX_Sharing : MonoBehaviour
{
    #region Instantiation

    protected static CALVAVEX_Sharing Instance;

    /// <summary>
    /// Runs only while Instance is null. It calls L_Initialise once, right after creation. If
    /// creation fails, Instance stays null and the public methods then skip their forwarding call.
    /// </summary>
    private static void Init()
    {
        if (Instance == null)
        {
            // The component type assigned here must derive from CALVAVEX_Sharing for the
            // assignment to compile. Because CreateComponentInstance reuses existing components, a
            // second Init after Instance is cleared returns the same component.
            Instance = CALVAVEXWrappersCore.CreateComponentInstance<CALVAVEX_Sharing_Android>(); // Everything MUST be android for final game

            if (Instance == null)
            {
                if (CALVAVEXWrappersCore.LogLevel >= LogLevel.All)
                {
                    Debug.Log("CALVAVEX Sharing: Instantiation failed");
                }
                return;
            }
            Instance.L_Initialise();
        }
    }

    #endregion

    #region Functions

    public static void ShareSocial(string title, string body, Texture2D image = null)
    {
        if (Instance == null)
        {
            Init();
        }
        // A null image becomes an empty path, because SaveImageToDevice returns string.Empty when
        // there is no texture. The forwarding overload always receives a string.
        ShareSocial(title, body, SaveImageToDevice(image));
    }

    public static void ShareSocial(string title, string body, string imageLocation)
    {
        if (Instance == null)
        {
            Init();
        }
        if (Instance != null)
        {
            Instance.L_ShareSocial(title, body, imageLocation);
        }
    }

    public static void ShareViaEmail(string recipient, string title, string body, Texture2D image = null)
    {
        if (Instance == null)
        {
            Init();
        }
        ShareViaEmail(recipient, title, body, SaveImageToDevice(image));
    }

    public static void ShareViaEmail(string recipient, string title, string body, string imageLocation)
    {
        if (Instance == null)
        {
            Init();
        }
        if (Instance != null)
        {
            Instance.L_ShareViaEmail(recipient, title, body, imageLocation);
        }
    }

    public static void SaveToPhotoGallery(Texture2D image)
    {
        if (Instance == null)
        {
            Init();
        }

        // The image is checked before anything is saved, so a null texture only logs a
        // warning-level message and never reaches the platform layer.
        if (image == null)
        {
            if (CALVAVEXWrappersCore.LogLevel >= LogLevel.Warnings)
            {
                Debug.Log("CALVAVEX Social: Save Image - No image to save");
            }
            return;
        }

        if (Instance != null)
        {
            Instance.L_SaveToPhotoGallery(SaveImageToDevice(image));
        }
    }

    /// <summary>
    /// The image is written as PNG to the same file under Application.persistentDataPath on every
    /// call. Each share or save therefore overwrites the previous screenshot, and the returned path
    /// stays the same across calls.
    /// </summary>
    private static string SaveImageToDevice(Texture2D texture)
    {
        if (texture == null)
        {
            return string.Empty;
        }
        byte[] bytes = texture.EncodeToPNG();
        string Location = Path.Combine(Application.persistentDataPath, "Screenshot.png");
        File.WriteAllBytes(Location, bytes);
        return Location;
    }

    #endregion

    #region Virtual Functions

    /// <summary>
    /// Called once by Init after the instance is created. Subclasses override it for platform
    /// setup.
    /// </summary>
    protected virtual void L_Initialise()
    {
    }

    /// <summary>
    /// This fallback and the two below log only when LogLevel is at least ForceAlways.
    /// </summary>
    protected virtual void L_ShareSocial(string title, string body, string imagePath)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.ForceAlways)
        {
            Debug.Log("CALVAVEX Social: Share Social - No Plugin");
        }
    }

    protected virtual void L_ShareViaEmail(string recipient, string title, string body, string imagePath)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.ForceAlways)
        {
            Debug.Log("CALVAVEX Social: Share email - No Plugin");
        }
    }

    protected virtual void L_SaveToPhotoGallery(string imagePath)
    {
        if (CALVAVEXWrappersCore.LogLevel >= LogLevel.ForceAlways)
        {
            Debug.Log("CALVAVEX Social: Save To Gallery - No Plugin");
        }
    }

    #endregion
}
