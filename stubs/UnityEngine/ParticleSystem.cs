// Stand-in for Unity's ParticleSystem, as far as the scripts touch it: the colour over lifetime module,
// whose struct passes its changes to the system as in Unity. No particles are simulated.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool colorOverLifetimeEnabled;
        private MinMaxGradient colorOverLifetimeColor = new MinMaxGradient(new Gradient());

        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        public struct ColorOverLifetimeModule
        {
            private ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }

            public bool enabled
            {
                get { return system.colorOverLifetimeEnabled; }
                set { system.colorOverLifetimeEnabled = value; }
            }

            public MinMaxGradient color
            {
                get { return system.colorOverLifetimeColor; }
                set { system.colorOverLifetimeColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            internal Gradient gradient;
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }
    }
}
