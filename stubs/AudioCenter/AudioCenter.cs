// Stand-in for the native audio plugin's AudioCenter (Android's sound pool behind IAudioCenter): LoadSound gives
// ids counted from 1, so 0 stays "not loaded"; PlaySound accepts them and nothing is heard.
public class AudioCenter : IAudioCenter
{
    private static AudioCenter instance = null;

    private int m_lastSoundId;

    public static AudioCenter Instance
    {
        get
        {
            if (instance == null)
                instance = new AudioCenter();

            return instance;
        }
    }

    public void Init()
    {
    }

    public int LoadSound(string soundName)
    {
        return ++m_lastSoundId;
    }

    public void UnloadSound(int soundId)
    {
    }

    public void PlaySound(int soundID)
    {
    }

    public void PlaySound(int soundID, float volume)
    {
    }

    public void PlaySound(int soundID, float leftVolume, float rightVolume, int priority, int loop, float rate)
    {
    }
}
