namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }

    /// <summary>
    /// Values are Android Gravity bit flags and can be combined, e.g. TOP | CENTER_HORIZONTAL = 49.
    /// </summary>
    public enum Gravity
    {
        TOP = 48, //Gravity of at the top
        BOTTOM = 80, //Gravity of at the bottom
        LEFT = 3, //Gravity on the left
        RIGHT = 5, //Gravity on the right
        CENTER_HORIZONTAL = 1, // Gravity at center horizontal.
    }
}
