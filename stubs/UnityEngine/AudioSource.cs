// Stand-in for Unity's AudioSource: it keeps its clip and mute setting and plays no sound; it counts as
// playing from Play until Stop.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
