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

        // In creation order: the enabled ones on objects active in the scene (a prefab template is not in it).
        internal static List<T> All()
        {
            Made.RemoveAll(c => c == null);
            HashSet<GameObject> roots = new HashSet<GameObject>(EngineLoop.RootObjects, ReferenceEqualityComparer.Instance);
            return Made.FindAll(c => (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy && roots.Contains(Root(c.transform).gameObject));
        }

        private static Transform Root(Transform t)
        {
            while (t.parent != null)
            {
                t = t.parent;
            }
            return t;
        }
    }
}
