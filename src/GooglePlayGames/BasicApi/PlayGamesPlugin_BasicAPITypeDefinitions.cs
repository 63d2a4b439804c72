using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A delegate invoked to handle an invitation from another player. If shouldAutoAccept is true, the
    /// callback is being invoked because the invitation was accepted from the notification, and
    /// therefore the receiver should start the game immediately, instead of putting up an
    /// invitation UI.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
