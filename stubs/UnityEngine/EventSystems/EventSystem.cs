// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's input dispatcher (input comes from the Host).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
