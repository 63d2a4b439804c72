/*
 * PlayerPrefs key names. Intro calls GPGSManager.Login(false) only when the value stored under
 * GOOGLE_LOGIN is 1.
 */
using UnityEngine;

public class PlayerPrefsString
{
    public const string GOOGLE_LOGIN = "GOOGLE_LOGIN";
    public const string KEY_GET_LANGUAGE = "KEY_GET_LANGUAGE";
    public const string KEY_BGM = "KEY_BGM";
    public const string KEY_SFX = "KEY_SFX";
    public const string KEY_AUTO = "KEY_AUTO";

    public const string KEY_REMOVEADS = "KEY_REMOVEADS";
    public const string KEY_GET_GUIDE_REWARD = "KEY_GET_GUIDE_REWARD";
}
