/*
 * Declarations only, with no behaviour: delegates, interfaces and enums that describe a client for
 * an online games service. They cover progress reports, nearby messaging and endpoint discovery,
 * invitations and turn-based matches. They also cover events, leaderboard queries, and access and
 * id tokens.
 */
namespace GooglePlayGames
{
  internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}

namespace GooglePlayGames.BasicApi.Nearby
{
  public interface IMessageListener
  {
    void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);
    void OnRemoteEndpointDisconnected(string remoteEndpointId);
  }
}

namespace GooglePlayGames.BasicApi.Nearby
{
  public interface IDiscoveryListener
  {
    void OnEndpointFound(EndpointDetails discoveredEndpoint);
    void OnEndpointLost(string lostEndpointId);
  }
}

namespace GooglePlayGames.BasicApi
{
  public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
  public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Events
{
  /// <summary>
  /// No member is 0, so default(EventVisibility) is not a named value; the same holds for the
  /// leaderboard enums below.
  /// </summary>
  public enum EventVisibility
  {
    Hidden = 1,
    Revealed = 2,
  }
}

namespace GooglePlayGames.BasicApi.Events
{
  using System;
  using System.Collections.Generic;
  using GooglePlayGames.BasicApi;

  public interface IEventsClient
  {
    void FetchAllEvents(DataSource source, Action<ResponseStatus,List<IEvent>> callback);
    void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);
    /// <summary>
    /// An unsigned step count means an increment can never be negative.
    /// </summary>
    void IncrementEvent(string eventId, uint stepsToIncrement);
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum DataSource
  {
    /// <summary>
    /// As the 0 member, this is the value an unset DataSource holds.
    /// </summary>
    ReadCacheOrNetwork = 0,
    ReadNetworkOnly = 1,
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum LeaderboardCollection
  {
    Public = 1,
    Social = 2,
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum LeaderboardTimeSpan
  {
    Daily = 1,
    Weekly = 2,
    AllTime = 3,
  }
}

namespace GooglePlayGames.BasicApi
{
  public enum LeaderboardStart
  {
    TopScores = 1,
    PlayerCentered = 2,
  }
}

namespace GooglePlayGames
{
  using System;
  using GooglePlayGames.Native.PInvoke;

  internal interface IClientImpl
  {
    TokenClient CreateTokenClient(bool reset);
    PlatformConfiguration CreatePlatformConfiguration();
  }
}

namespace GooglePlayGames
{
  using System;

  internal interface TokenClient
  {
    string GetAccessToken();
    string GetEmail();
    /// <summary>
    /// Unlike the two getters above, the id token arrives through a callback rather than as a
    /// return value.
    /// </summary>
    void GetIdToken(string serverClientId, Action<string> idTokenCallback);
    void SetRationale(string rationale);
  }
}

namespace Com.Google.Android.Gms.Common.Api
{
  public interface Result
  {
    Status getStatus();
  }

  /// <summary>
  /// The constraint lets onResult implementations call getStatus on the result.
  /// </summary>
  public interface ResultCallback<R> where R:Com.Google.Android.Gms.Common.Api.Result {
    void onResult(R arg_Result_1);
  }
}
