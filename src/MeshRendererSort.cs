/*
 * Applies the configured sorting order to the assigned mesh renderer at Start.
 */
using UnityEngine;

public class MeshRendererSort : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public int sortingOrder;

    void Start()
    {
        meshRenderer.sortingOrder = sortingOrder;
    }
}
