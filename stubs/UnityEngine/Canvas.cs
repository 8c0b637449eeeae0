// Stand-in for the Unity engine (UnityEngine.Canvas): a marker, nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
