using System.Collections.Generic;

/// <summary>
/// Sound effects by id: LoadSound keeps the name and gives its id, counted from 1, so 0 stays
/// "not loaded". Nothing is heard on this player; PlaySound accepts the ids the game hands it.
/// </summary>
public class AudioCenter : IAudioCenter
{
    private static AudioCenter instance = null;

    // id - 1 is the index; an unloaded id keeps its slot as null so later ids do not move.
    private List<string> m_listSoundName = new List<string>();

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

    /// <summary>
    /// A name already loaded gives its id again, so loading the same list twice adds nothing.
    /// </summary>
    public int LoadSound(string soundName)
    {
        int index = m_listSoundName.IndexOf(soundName);
        if (index < 0)
        {
            m_listSoundName.Add(soundName);
            index = m_listSoundName.Count - 1;
        }

        return index + 1;
    }

    public void UnloadSound(int soundId)
    {
        if (soundId > 0 && soundId <= m_listSoundName.Count)
            m_listSoundName[soundId - 1] = null;
    }

    // There is no audio output on this player: a sound is played by doing nothing, and id 0 or an
    // unloaded id plays nothing in any case.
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
