// Stand-in for the Unity engine (scene queries): the live cameras, colliders and particle systems the engine looks through.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Live<T> where T : Component
    {
        // Every one made and not destroyed, in creation order (prefab templates included).
        internal static readonly List<T> Made = new List<T>();

        internal static void Add(T component)
        {
            Made.Add(component);
        }

        // In creation order: the enabled ones on objects active in the scene (a prefab template never is).
        internal static List<T> All()
        {
            Made.RemoveAll(c => c == null);
            return Made.FindAll(c => (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy);
        }
    }
}
