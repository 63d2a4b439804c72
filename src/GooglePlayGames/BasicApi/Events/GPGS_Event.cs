using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility of an event.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// Values start at 1, so default(EventVisibility) is 0 and matches neither member. Treat 0
        /// as an unknown visibility rather than Hidden.
        /// </summary>
        Hidden = 1,
        /// <summary>
        /// Explicit values keep each member's number fixed if members are reordered or new ones are
        /// added between them.
        /// </summary>
        Revealed = 2,
    }

    /// <summary>
    /// Client to interact with games' events.
    /// </summary>
    public interface IEventsClient {

        /// <summary>
        /// Retrieves all events the player has participated in.
        /// </summary>
        /// <param name="source">A value indicating whether the values should
        /// be fetched from cache or through the network.</param>
        /// <param name="callback">Callback to be called when the events have
        /// been retrieved.</param>
        void FetchAllEvents(DataSource source,
            System.Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Retrieves the given event that the player has participated in.
        /// </summary>
        /// <param name="source">A value indicating whether the values should
        /// be fetched from cache or through the network.</param>
        /// <param name="eventId">Identifier of the event to be retrieved.</param>
        /// <param name="callback">Callback to be called when the event has
        /// been retrieved.</param>
        void FetchEvent(DataSource source, string eventId,
            System.Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments the specified event. Steps will only be incremented if
        /// the event is in the REVEALED state.
        /// </summary>
        /// <param name="eventId">The ID of the event to increment.</param>
        /// <param name="stepsToIncrement">The number of steps to increment the
        /// event.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
