/// <summary>
/// Marker for anything still playing in game; ControlManager.ingame keeps them in listEffect and
/// the game waits until that list is empty.
/// </summary>
public interface IEffect {
}
