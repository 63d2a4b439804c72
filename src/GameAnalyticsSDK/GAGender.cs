/*
 * Gender values with Undefined as 0, then lower-case male and female.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female,
    }
}
