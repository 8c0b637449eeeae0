/*
 * Registers itself with UIPopupManager on Awake and hands out its own GameObject as the popup
 * anchor.
 */
using UnityEngine;
using EventSystem;

public class UIModalRoot : MonoBehaviour
{
    private GameObject anchorRoot;

    private void Awake()
    {
        UIPopupManager.Get.UIModalRoot = this;
    }

    public GameObject GetPopupAnchorRoot()
    {
        return gameObject;
    }
}
