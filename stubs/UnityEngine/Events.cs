// Stand-in for the Unity engine's UnityEngine.Events (UnityAction).
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
}
