// Stand-in for the UnityEngine.Networking namespace: src only imports it (Utils.cs), so it holds no API.
namespace UnityEngine.Networking
{
    internal static class NetworkingNamespace
    {
    }
}
