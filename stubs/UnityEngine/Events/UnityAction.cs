// Stand-in for UnityEngine.Events.UnityAction delegates (callbacks that UI events call).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}
