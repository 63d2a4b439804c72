// Stand-in for Unity's Animator: clips are missing art and take no time. After SetTrigger, Play or being enabled
// (the default state, named "") the state ends on the next frame: normalizedTime reads 1 and Engine calls the
// methods that prefabs.json lists for that trigger or state (the clips' animation events).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        private float normalizedTime = 1f;
        private List<KeyValuePair<string, int>> pending = new List<KeyValuePair<string, int>>();

        private void OnEnable() { Begin(""); }
        private void OnDisable() { pending.Clear(); normalizedTime = 1f; }
        public void SetTrigger(string name) { Begin(name); }
        public void Play(string stateName) { Begin(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Begin(stateName); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = normalizedTime }; }

        private void Begin(string state)
        {
            normalizedTime = 0f;
            pending.Add(new KeyValuePair<string, int>(state, Time.frameCount));
        }

        /// <summary>The states begun before this frame, now ended.</summary>
        internal List<string> Finish()
        {
            var ended = new List<string>();
            foreach (var p in pending.ToArray())
                if (p.Value < Time.frameCount) { ended.Add(p.Key); pending.Remove(p); }
            if (pending.Count == 0) normalizedTime = 1f;
            return ended;
        }
    }
}
