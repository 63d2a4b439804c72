/*
 * Error severity levels, numbered 0 for Undefined through 5 for Critical.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical,
    }
}
