using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// A handler to invoke when a Deferred invitation is received.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation,
    bool shouldAutoAccept);
}
