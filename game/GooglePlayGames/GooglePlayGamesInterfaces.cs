/*
 * Google Play Games plugin contracts: internal client and token services, delegates for progress,
 * invitations and matches, enums for leaderboards and data sources, an events client and
 * nearby-connection listeners. Most results come back through Action callbacks rather than return
 * values, so callers supply a delegate that receives a status along with the payload.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration();
        TokenClient CreateTokenClient(string playerId, bool reset);
        void GetPlayerStats(IntPtr apiClientPtr, Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

    internal interface TokenClient
    {
        /// <summary>
        /// GetEmail has a synchronous overload that returns the string and an asynchronous one that
        /// reports a status code together with the email.
        /// </summary>
        string GetEmail();
        void GetEmail(Action<GooglePlayGames.BasicApi.CommonStatusCodes, string> callback);
        string GetAccessToken();
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);
        void SetRationale(string rationale);
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);

    /// <summary>
    /// These enums start at 1, so a default-initialized field of these types holds 0, which is not
    /// a named member.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2,
    }

    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
        /// <summary>
        /// The step count is a uint, so an increment can never be negative.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public interface IDiscoveryListener
    {
        void OnEndpointFound(EndpointDetails discoveredEndpoint);
        void OnEndpointLost(string lostEndpointId);
    }

    public interface IMessageListener
    {
        /// <summary>
        /// Each received message carries the sender's endpoint id and a flag saying whether it was
        /// sent reliably.
        /// </summary>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
