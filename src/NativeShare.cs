/*
 * Shares a screenshot and a text through an Android chooser dialog. The parameterless Share builds
 * the message from the product name. The one-argument Share decides whether to add a market link,
 * captures the screen to a file and, after the frame ends, calls the four-argument Share. That
 * overload builds an ACTION_SEND intent through Unity's Java bridge. The addMarketLink field
 * carries the link decision from the one-argument overload to the four-argument one.
 */
using System.Collections;
using UnityEngine;

public class NativeShare : MonoBehaviour {
    public bool addMarketLink = false;
    public string ScreenshotName = "screenshot.png";
    public string messageFormat = "Share message";
    public string url = string.Empty;
    public string subject = string.Empty;
    public string chooserTitle = "Share with...";

    public void Share(string shareText) {
        // This path and the name given to the capture must point to the same file, because the
        // intent receives only the path.
        string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;

        // This is recomputed on every share and overwrites the Inspector value; it is true only
        // when an AdsManager instance exists and its market is GooglePlay.
        addMarketLink = AdsManager.Instance && AdsManager.Instance.market == AdsManager.Market.GooglePlay;
        if (addMarketLink) {
            url = AdsManager.Instance.googlePlayUrl;
        }

        // The capture is written at frame end, so the share starts once the frame has ended.
        StartCoroutine(MakeScreenShot(ScreenshotName, () => Share(shareText, screenShotPath, url, subject, chooserTitle)));
    }

    public void Share(string shareText, string imagePath, string url, string subject = "", string chooserTitle = "Share") {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        string shareTextFull = shareText;
        // This reads the field, not a parameter, so a direct call to this overload appends url
        // only if an earlier call left addMarketLink true.
        if (addMarketLink) {
            shareTextFull += "\n" + url;
        }
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareTextFull);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, chooserTitle);

        currentActivity.Call("startActivity", chooser);
    }

    public void Share() {
        // The {0} in messageFormat receives the product name; for example, "Play {0}!" with
        // product "Racer" gives "Play Racer!".
        Share(string.Format(messageFormat, Application.productName));
    }

    private IEnumerator MakeScreenShot(string fileName, ScreenShotCaptureDelegate onScreenShotCaptured) {
		Application.CaptureScreenshot(fileName);        
		yield return new WaitForEndOfFrame();
        if (onScreenShotCaptured != null) {
            onScreenShotCaptured();
        }
    }

    private delegate void ScreenShotCaptureDelegate();
}
