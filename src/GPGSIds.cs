/// <summary>
/// Holds twenty compile-time string constants for game achievements, one for each stage area such
/// as mars, leo and andromeda. Each field is named achievement_&lt;area&gt;_clear and holds a
/// matching upper-case value. Because the fields are const, C# copies their values into each
/// calling assembly at build time, so any code using them must be rebuilt after a value changes.
/// The class is static and has no other members, so it serves only as a named table of these
/// values.
/// </summary>
public static class GPGSIds {
    public const string achievement_small_magellanic_clear = "ACHIEVEMENT_ID_SMALL_MAGELLANIC_CLEAR";
    public const string achievement_gemini_clear = "ACHIEVEMENT_ID_GEMINI_CLEAR";
    public const string achievement_mars_clear = "ACHIEVEMENT_ID_MARS_CLEAR";
    public const string achievement_pegasus_clear = "ACHIEVEMENT_ID_PEGASUS_CLEAR";
    public const string achievement_mercury_clear = "ACHIEVEMENT_ID_MERCURY_CLEAR";
    public const string achievement_leo_clear = "ACHIEVEMENT_ID_LEO_CLEAR";
    public const string achievement_satum_clear = "ACHIEVEMENT_ID_SATUM_CLEAR";
    public const string achievement_our_galaxy_clear = "ACHIEVEMENT_ID_OUR_GALAXY_CLEAR";
    public const string achievement_venus_clear = "ACHIEVEMENT_ID_VENUS_CLEAR";
    public const string achievement_dog_star_clear = "ACHIEVEMENT_ID_DOG_STAR_CLEAR";
    public const string achievement_pluto_clear = "ACHIEVEMENT_ID_PLUTO_CLEAR";
    public const string achievement_aquarius_clear = "ACHIEVEMENT_ID_AQUARIUS_CLEAR";
    public const string achievement_large_magellanic_clear = "ACHIEVEMENT_ID_LARGE_MAGELLANIC_CLEAR";
    public const string achievement_jupiter_clear = "ACHIEVEMENT_ID_JUPITER_CLEAR";
    public const string achievement_andromeda_clear = "ACHIEVEMENT_ID_ANDROMEDA_CLEAR";
    public const string achievement_neptune_clear = "ACHIEVEMENT_ID_NEPTUNE_CLEAR";
    public const string achievement_scorpio_clear = "ACHIEVEMENT_ID_SCORPIO_CLEAR";
    public const string achievement_sun_clear = "ACHIEVEMENT_ID_SUN_CLEAR";
    public const string achievement_earth_clear = "ACHIEVEMENT_ID_EARTH_CLEAR";
    public const string achievement_uranus_clear = "ACHIEVEMENT_ID_URANUS_CLEAR";
}
