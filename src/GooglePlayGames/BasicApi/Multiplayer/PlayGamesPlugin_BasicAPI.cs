using System;

using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.Events;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate invoked to handle a match-related event. If shouldAutoLaunch is true, the callback is being invoked
    /// because the player is accepting the invitation from the notification, and
    /// therefore the receiver should start the match immediately as opposed to
    /// showing them the "accept invitation" screen.
    /// </summary>
    /// <param name='shouldAutoLaunch'>If set to <c>true</c> should automatically launch.</param>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// The scope for leaderboard or score data.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// A collection indicating that the scores from all players should
        /// be included.
        /// </summary>
        Public = 1,

        /// <summary>
        /// A collection indicating that the scores should be collected from the
        /// social connections of the player.  The definition of social connections is
        /// defined by the Google Play Games service (it may include non-circled friends).
        /// </summary>
        Social = 2
    }

    /// <summary>
    /// The time scope restriction on a leaderboard data.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Indicates leaderboard data over the last day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Indicates leaderboard data over the last week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Indicates all of the leaderboard data for the all time.
        /// </summary>
        AllTime = 3,
    };

    /// <summary>
    /// The leaderboard start.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// A marker indicating that leaderboard data should be centered around the top scores.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// A marker indicating that leaderboard data should be centered around the
        /// player.
        /// </summary>
        PlayerCentered = 2,
    }

    /// <summary>
    /// The video's capture mode: unknown, file or stream.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Video's capture mode is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Indicates video capturing to a file in the local filesystem.
        /// </summary>
        File = 0,

        /// <summary>
        /// Indicates video capturing streaming.
        /// </summary>
        Stream = 1,
    }

    /// <summary>
    /// Video's capture overlay state: unknown, shown, {started, stopped, dismissed}.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Video's capture UI overlay state is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Indicates that video capture overlay is shown, but user has not chosen
        /// to capture video from the UI overlay yet.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Capture state indicating that video capture was started. This could be
        /// been triggered from either an overlay UI or through
        /// <c>PlayGamesPlatform.StartCapture(Action<bool, string>)</c>.
        /// </summary>
        Started = 2, // User pressed record button from the UI or StartCapture

        /// <summary>
        /// Capture state indicating that video capture was stopped. This could be
        /// been triggered from either an overlay UI or through
        /// <c>PlayGamesPlatform.StopCapture(Action<bool>)</c>.
        /// </summary>
        Stopped = 3, // User stopped recording from the UI or StopCapture

        /// <summary>
        /// Video capture overlay was dismissed due to user's interaction with the
        /// capture overlay. This action would cancel any ongoing video capture.
        /// </summary>
        Dismissed = 4, // User dismissed the overlay
    }

    /// <summary>
    /// Represents capture quality of a video.  Depending on bandwidth and other
    /// conditions, the actual recorded video may have a different quality level.  This
    /// enum may refer to the setting quality expressed to the user, such as
    /// in the game's configuration.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        ///  The video's quality level is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Indicates SD (Standard quality video).
        /// <para>
        /// 640x480, 30 fps, 2.5 mbps.
        /// </para>
        /// </summary>
        SD = 0,

        /// <summary>
        /// Indicates HD (High quality video).
        /// <para>
        /// 1280x720, 30 fps, 4 mbps
        /// </para>
        /// </summary>
        HD = 1,

        /// <summary>
        /// Indicates XHD (Extra high quality video)
        /// <para>
        /// 1920x1080, 30 fps, 5 mbps
        /// </para>
        /// </summary>
        XHD = 2,

        /// <summary>
        /// Indicates FullHD (Full HD quality video)
        /// <para>
        /// 1920x1080, 60 fps, 8 mbps
        /// </para>
        /// </summary>
        FullHD = 3
    }
}
