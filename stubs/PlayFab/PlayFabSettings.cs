// Stand-in for PlayFab.PlayFabSettings: the title the client talks to.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }
}
