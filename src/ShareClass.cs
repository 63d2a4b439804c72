/*
 * Logs share requests instead of sharing; ShareManager uses it in the editor and on builds that
 * are neither Android nor iOS.
 */
using UnityEngine;
public class ShareClass : IShare
{
    public void ShareImageWithText(string title, string contents, string imagePath)
    {
        Debug.Log(string.Format("Share Title : {0} \n Contents : {1}\n path : {2}", title, contents , imagePath));
    }

    public void ShareText(string title, string contents)
    {
        Debug.Log(string.Format("Share Title : {0} \n Contents : {1}", title, contents));
    }
}
