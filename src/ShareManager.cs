using UnityEngine;
using UnityEngine.Events;

using System.IO;

public class ShareManager
{
    private static ShareManager instance = null;
    IShare shareClass = null;

    public ShareManager()
    {
#if UNITY_ANDROID && !UNITY_EDITOR
        shareClass = new ShareAndroidClass();
#elif UNITY_IOS && !UNITY_EDITOR
        shareClass = new ShareIOSClass();
#else
        shareClass = new ShareClass();
#endif
    }

    public static ShareManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ShareManager();

            return instance;
        }
    }

    public void ShareText(string title, string contents)
    {
        shareClass.ShareText(title, contents);
    }

    public void ShareTextWithImage(string title, string contents, Texture2D shareImage)
    {
        byte[] bytes = shareImage.EncodeToPNG();
        string path = string.Format("{0}/{1}", Application.persistentDataPath , "/ShareImage.png");
        File.WriteAllBytes(path, bytes);
        shareClass.ShareImageWithText(title, contents, path);
    }
}
