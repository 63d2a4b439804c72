/// <summary>
/// An effect with no object of its own: a fresh instance stands for one running animation in an
/// effect list.
/// </summary>
public class EffectData : IEffect {
}
