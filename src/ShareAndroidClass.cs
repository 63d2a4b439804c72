/*
 * Shares text, or text with an image file, on Android by building an ACTION_SEND intent through
 * JNI, wrapping it in a system chooser titled "Share Via" and starting it from the current Unity
 * activity. Both methods fill the same subject, title and text extras and differ only in the MIME
 * type and the image stream.
 */
using UnityEngine;

public class ShareAndroidClass : IShare
{
    public void ShareImageWithText(string title, string contents, string imagePath)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") });
        intentObject.Call<AndroidJavaObject>("setType", new object[] { "image/*" });
        // The title goes into both EXTRA_SUBJECT and EXTRA_TITLE, and contents goes into
        // EXTRA_TEXT.
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_SUBJECT"), title });
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TITLE"), title });
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TEXT"), contents });

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", new object[] { imagePath });
        // Uri.fromFile does not check the path, so the existence check below alone decides whether
        // the image is attached.
        AndroidJavaObject uriObjectForImage = uriClass.CallStatic<AndroidJavaObject>("fromFile", new object[] { fileObject });
        // imagePath must be an absolute file-system path, as ShareManager writes the image under
        // persistentDataPath.
        bool isFileExist = fileObject.Call<bool>("exists");
        if (isFileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_STREAM"), uriObjectForImage });
        }

        // UnityPlayer.currentActivity is the activity the chooser is launched from.
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        // Create target intent
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[] { intentObject, "Share Via" });

        // invoke activity
        currentActivity.Call("startActivity", new object[] { chooser });
    }

    public void ShareText(string title, string contents)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", new object[] { intentClass.GetStatic<string>("ACTION_SEND") });
        // Same intent as ShareImageWithText, but typed text/plain and never given an EXTRA_STREAM.
        intentObject.Call<AndroidJavaObject>("setType", new object[] { "text/plain" });
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_SUBJECT"), title });
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TITLE"), title });
        intentObject.Call<AndroidJavaObject>("putExtra", new object[] { intentClass.GetStatic<string>("EXTRA_TEXT"), contents });

        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

        // Create target intent
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[] { intentObject, "Share Via" });

        // invoke activity
        currentActivity.Call("startActivity", new object[] { chooser });
    }
}
