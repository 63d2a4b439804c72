/*
 * Progression stages: Undefined is 0, then Start, Complete and Fail.
 */
namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail,
    }
}
