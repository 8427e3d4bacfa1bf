using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes a picture to persistent storage and opens the Android share sheet for it. Nothing is
/// shared in the editor.
/// </summary>
public class ShareManager : MonoBehaviour
{
    private static ShareManager _instance;
    private bool isProcessing;

    /// <summary>
    /// Lazy singleton: the first access finds an existing instance or creates one, and keeps it
    /// across scene loads.
    /// </summary>
    public static ShareManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (ShareManager)FindObjectOfType(typeof(ShareManager));
                if (_instance == null)
                {
                    _instance = new GameObject("ShareManager").AddComponent<ShareManager>();
                }

                DontDestroyOnLoad(_instance.gameObject);
            }

            return _instance;
        }
    }

    /// <summary>
    ///     Inits the screenshot and share
    /// </summary>
    public void ShareScreenshot(Texture2D targetTexture)
    {
        // A share that is already in progress makes later calls no-ops rather than queuing them.
        if (!isProcessing)
        {
            StartCoroutine(CaptureScreenshot(targetTexture));
        }
    }

    public void ShareScreenshot(string path)
    {
        if (!isProcessing)
        {
            StartCoroutine(CaptureScreenshot(path));
        }
    }

    /// <summary>
    ///     Combines the screenshot and the logo in the top right corner
    /// </summary>
    public Texture2D CombineTexture(Texture2D background, Texture2D TodrawLogo)
    {
        // -- storing the width and height for both textures in local variables.
        // -- for TodrawLogo texture, any size is acceptable.
        int wT = TodrawLogo.width;
        // The logo is placed flush with the top-right corner, because texture y runs upward from
        // the bottom.
        int hT = TodrawLogo.height;

        int w = background.width;
        int h = background.height;  // -- for background, use a texture size to couple width = height
        // With a 1080x1080 background and a 200x100 logo, the logo covers x 880–1079 and y
        // 980–1079. A logo larger than the background gives a negative start, and its bottom-left
        // part is cropped.
        int waterMarkStartX = w - wT;
        int waterMarkStartY = h - hT;

        // -- LOOP - the width loops first, followed by the height loop OR - the height loop first, followed by the width loop
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                // -- first, get the current screenshot color then place it on the SAME postion
                Color bgColoring = background.GetPixel(x, y);

                // Writing a pixel back unchanged leaves the background as it was outside the logo
                // area.
                background.SetPixel(x, y, bgColoring);
                if (x >= waterMarkStartX && y >= waterMarkStartY)
                {
                    // -- second, get the TodrawLogo Textures color, then place it on the SAME postion
                    Color frontColoring = TodrawLogo.GetPixel(x - waterMarkStartX, y - waterMarkStartY);

                    // The logo pixel replaces the background pixel, so its alpha is not blended.
                    background.SetPixel(x, y, frontColoring);
                }
            }
        }

        // -- APPLY all SetPixel changes to our background textures, it will be littleweird, if you forget this line.
        background.Apply();

        // -- return the background texture
        return background;
    }

    /// <summary>
    ///     Takes the screenshot and saves it
    /// </summary>
    IEnumerator CaptureScreenshot(Texture2D targetTexture)
    {
        // isProcessing is set before the first yield so that a second call in the same frame is
        // turned away.
        isProcessing = true;
        // Waiting until the end of the frame lets rendering into the target texture finish before
        // it is read.
        yield return new WaitForEndOfFrame();

        targetTexture.Apply();

        byte[] dataToSave = targetTexture.EncodeToPNG();

        // The file name is fixed, so each share overwrites the previous picture.
        string destination = System.IO.Path.Combine(Application.persistentDataPath, "SharePicture.png");

        File.WriteAllBytes(destination, dataToSave);
        if (!Application.isEditor)
        {
            OpenAndShare(destination);
        }

        isProcessing = false;
    }

    IEnumerator CaptureScreenshot(string path)
    {
        isProcessing = true;
        yield return new WaitForEndOfFrame();
        if (!Application.isEditor)
        {
            // The path is treated as relative to persistentDataPath.
            OpenAndShare(Path.Combine(Application.persistentDataPath, path));
        }

        isProcessing = false;
    }

    void OpenAndShare(string destination)
    {
        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("setType", "image/*");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Media Sharing ");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), "Media Sharing ");
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Media Sharing Android Demo");
            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", destination);
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
            // The stream extra is attached only when the file exists. Otherwise the chooser opens
            // with text alone.
            bool fileExist = fileObject.Call<bool>("exists");
            if (fileExist)
            {
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
            }

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
    }
}
