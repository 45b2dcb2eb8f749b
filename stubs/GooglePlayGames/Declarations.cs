// Plain declarations standing in for types of the Google Play Games plugin, not the real ones:
// no members, no behaviour; just the names that src/GooglePlayGames/GooglePlayGames_Android_IOS.cs
// uses, so that it compiles.
namespace GooglePlayGames.BasicApi
{
    // No values are needed here.
    public enum ResponseStatus
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Nearby
{
    public class EndpointDetails
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
