// Stand-in for UnityEngine.SystemLanguage: the languages the game is translated to.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English = 10,
        Spanish = 34,
        Unknown = 42
    }
}
