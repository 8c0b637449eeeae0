/*
 * Loads popup prefabs on demand, keeps one instance per name and stacks the ones on screen. Show
 * fetches or instantiates a popup, refuses a name already on the stack, pushes it and parents it
 * under the registered popup or modal root; Hide takes it off the stack, deactivates it and parks
 * it under a storage object kept across scene loads. The cache is static, while the stack belongs
 * to the single instance returned by Get. UIPopupRoot or UIModalRoot must have registered before a
 * popup can be placed on screen.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UIPopupManager
{
    /// <summary>
    /// Keyed by popup name, which is also the instance's GameObject name; entries stay until
    /// DestroyUI or DestroyAllPopups removes them.
    /// </summary>
    static Dictionary<string, UIPopup> uiPopupAssetList = new Dictionary<string, UIPopup>();

    private static UIPopupManager instance;

    private GameObject uiPopupStorage;

    private UIPopupRoot uiPopupRoot;
    private UIModalRoot uiModalRoot;

    /// <summary>
    /// Ordered by opening; the last entry is the top popup that ActiveModalPopup returns.
    /// </summary>
    List<UIPopup> activeModalUIPopupStack = new List<UIPopup>();

    public UIPopupManager()
    {
        uiPopupStorage = new GameObject("UIPopupStorage");
        uiPopupStorage.isStatic = true;
        uiPopupStorage.layer = LayerMask.NameToLayer("UI");
            
        // Hidden popups are reparented under this object, so keeping it across scene loads keeps
        // them alive too.
        GameObject.DontDestroyOnLoad(uiPopupStorage);
    }
    public static UIPopupManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPopupManager();
            }
            return instance;
        }
    }

    public UIPopupRoot UIPopupRoot
    {
        get { return uiPopupRoot; }
        set
        {
            uiPopupRoot = value;
        }
    }

    public UIModalRoot UIModalRoot
    {
        get { return uiModalRoot; }
        set
        {
            uiModalRoot = value;
        }
    }


    public void ChangeLanguage()
    {
        foreach(UIPopup p in uiPopupAssetList.Values)
        {
            p.ChangeLanguage();
        }
        foreach(UIPopup p in activeModalUIPopupStack)
        {
            p.ChangeLanguage();
        }
    }

    public UIPopup Show(string uiPopupName,  params object[] args)
    {
        UIPopup uiPopup = GetUIPopupAsset(uiPopupName);
        if (uiPopup != null)
        {
            // Returns null when the popup was already on the stack, which callers such as the
            // pause button use to tell whether it opened.
            if (Show_Internal(uiPopup, args) == false)
                return null;
        }

        return uiPopup;
    }

    /// <summary>
    /// Unlike the overload above, this one returns the popup even when it was already showing.
    /// </summary>
    public UIPopup Show(string uiPopupName)
    {
        UIPopup uiPopup = GetUIPopupAsset(uiPopupName);
        if (uiPopup != null)
        {
            Show_Internal(uiPopup);
        }

        return uiPopup;
    }

    UIPopup GetUIPopupAsset(string uiPopupName)
    {
        UIPopup uiPopup = null;

        if (uiPopupAssetList.ContainsKey(uiPopupName) == true)
        {
            return uiPopupAssetList[uiPopupName];
        }
        else
        {
#region Resources.Load
            // A name with no prefab under Resources/UIPopups yields null and is not cached, so
            // each later call tries the load again.
            GameObject popupGameObject = Resources.Load<GameObject>("UIPopups/" + uiPopupName);

            if (null != popupGameObject)
            {
                uiPopup = InstantiateUIPopup(popupGameObject, uiPopupName);
                uiPopupAssetList.Add(uiPopupName, uiPopup);
            }

#endregion
        }

        return uiPopup;
    }

    UIPopup InstantiateUIPopup(UnityEngine.Object InstantiateObject, string popupName)
    {
        if (InstantiateObject == null)
            return null;

        GameObject instGameObject = UnityEngine.Object.Instantiate(InstantiateObject) as GameObject;

        UIPopup uiPopup = instGameObject.GetComponent<UIPopup>();
        // The name becomes both the cache key and the key of the stack's duplicate check.
        uiPopup.name = popupName;

        return uiPopup;
    }

    bool Show_Internal(UIPopup uiPopup,  params object[] args)
    {
        if(uiPopup == null)
        {
            return false;
        }

        // A duplicate check prevents the same popup from being stacked twice; the no-argument
        // overload below has the same check.
        if(activeModalUIPopupStack.Find(x => x.name == uiPopup.name) != null)
        {
            return false;
        }
        activeModalUIPopupStack.Add(uiPopup);

        // Popups with IsModal go under the popup root when one is registered; other popups, or all
        // of them when no popup root exists, go under the modal root.
        if (uiPopup.IsModal == true && uiPopupRoot != null)
        {
            SetRectTransform(uiPopup.transform as RectTransform, uiPopupRoot.GetPopupAnchorRoot().transform);
            uiPopup.Show(args);
        }
        else if (uiModalRoot)
        {
            SetRectTransform(uiPopup.transform as RectTransform, uiModalRoot.GetPopupAnchorRoot().transform);
            uiPopup.Show(args);
        }

        return true;
    }

    void Show_Internal(UIPopup uiPopup)
    {
        if (uiPopup == null)
        {
            return;
        }

        if(activeModalUIPopupStack.Find(x => x.name == uiPopup.name) != null)
        {
            return;
        }
        activeModalUIPopupStack.Add(uiPopup);

        if (uiPopup.IsModal == true && uiPopupRoot != null)
        {
            SetRectTransform(uiPopup.transform as RectTransform, uiPopupRoot.GetPopupAnchorRoot().transform);
            uiPopup.Show();
        }
        else if (uiModalRoot)
        {
            SetRectTransform(uiPopup.transform as RectTransform, uiModalRoot.GetPopupAnchorRoot().transform);
            uiPopup.Show();
        }
    }

    void SetRectTransform(RectTransform rectTransform, Transform Parent)
    {
        rectTransform.SetParent(Parent);
        // Zero offsets make the popup fill its parent when its anchors stretch; localScale is
        // reset because SetParent keeps world scale by default.
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.anchoredPosition3D = Vector3.zero;
        rectTransform.transform.localScale = Vector3.one;
    }

    public void Hide(string uiPopupName)
    {
        UIPopup uiPopup = null;
        // An unknown name does nothing; a known popup is removed from wherever it sits in the
        // stack, not only from the top.
        if (uiPopupAssetList.TryGetValue(uiPopupName, out uiPopup))
        {
            activeModalUIPopupStack.Remove(uiPopup);
            Hide_Internal(uiPopup);
        }
    }

    bool Hide_Internal(UIPopup uiPopup)
    {
        if (uiPopup == null)
        {
            return false;
        }

        uiPopup.Hide();
        // Parked under storage so it survives scene changes and can be shown again from the cache.
        uiPopup.transform.SetParent(uiPopupStorage.transform);

        return true;
    }

    public void DestroyAllPopups()
    {
        foreach(KeyValuePair<string, UIPopup> itr in uiPopupAssetList)
        {
            UIPopup uiPopup = itr.Value;
            if(uiPopup != null)
            {
                GameObject.Destroy(uiPopup.gameObject);
            }
        }

        // The active stack is cleared too, so it holds no destroyed popups.
        activeModalUIPopupStack.Clear();
        uiPopupAssetList.Clear();
    }

    public UIPopup Find(string name)
    {
        if (uiPopupAssetList.ContainsKey(name) == true)
            return uiPopupAssetList[name];

        return null;
    }

    public UIPopup ActiveModalPopup()
    {
        // The most recently shown popup still open, or null when none is.
        return activeModalUIPopupStack.Count == 0 ? null : activeModalUIPopupStack[activeModalUIPopupStack.Count - 1];
    }

    public void DestroyUI(string uiPopupName)
    {
        // Unlike Hide, this drops the cache entry and destroys the instance, so the next Show
        // loads the prefab fresh.
        UIPopup uiPopup = null;
        if(uiPopupAssetList.TryGetValue(uiPopupName, out uiPopup))
        {
            activeModalUIPopupStack.Remove(uiPopup);
            uiPopupAssetList.Remove(uiPopupName);
            GameObject.Destroy(uiPopup.gameObject);
        }
    }

    public void DestroyUI(UIPopup uiPopup)
    {
        activeModalUIPopupStack.Remove(uiPopup);
        // The popup's name is its cache key, so the next Show by that name loads a fresh one.
        uiPopupAssetList.Remove(uiPopup.name);
        GameObject.Destroy(uiPopup.gameObject);
    }
}
