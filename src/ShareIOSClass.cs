/*
 * Forwards share requests to native functions linked into the iOS build; the title is not passed
 * on.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareIOSClass : IShare
{
    /// <summary>
    /// __Internal binds to code compiled into the app binary; the path comes before the message.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _TAG_ShareTextWithImage(string iosPath, string message);

    [DllImport("__Internal")]
    private static extern void _TAG_ShareSimpleText(string message);

    public void ShareText(string title, string contents)
    {
        _TAG_ShareSimpleText(contents);
    }
    public void ShareImageWithText(string title, string contents, string imagePath)
    {
        _TAG_ShareTextWithImage(imagePath, contents);
    }
}
