/*
 * Resource flow direction: Undefined is 0, Source is 1, Sink is 2.
 */
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink,
    }
}
