/*
 * Registers its own GameObject with the popup manager on Awake as the parent for popups whose
 * IsModal is set.
 */
using UnityEngine;


public class UIPopupRoot : MonoBehaviour {

    public Canvas canvas;

    void Awake()
    {
        UIPopupManager.Get.UIPopupRoot = this;
    }

    public GameObject GetPopupAnchorRoot()
    {
        return this.gameObject;
    }
}
