// Stand-in for the Google Play Games plugin's native layer (GooglePlayGames.Native.*): only the names src/GooglePlayGames imports.
namespace GooglePlayGames.Native
{
    // Only imported; a type makes the namespace exist.
    public class NativeClient
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    // Only imported; a type makes the namespace exist.
    public static class Types
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlatformConfiguration
    {
    }
}
