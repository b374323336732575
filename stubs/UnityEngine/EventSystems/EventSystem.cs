// Stand-in for UnityEngine.EventSystems: the pointer is over UI only when the frame driver says so.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();
        internal bool overUI;

        public bool IsPointerOverGameObject() { return overUI; }
    }
}
