/*
 * Picks a CanvasScaler width/height match value from the screen's aspect ratio and applies it to
 * UIPopupManager's popup and modal canvas roots, all through one lazily created shared instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResolutionManager
{

    #region 싱글톤
    
    private static ResolutionManager instance = null;

    public static ResolutionManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new ResolutionManager();
            }
            return instance;
        }
    }

    #endregion

    public float UIScale;


    public void CalcResolution()
    {
        Resolution res = Screen.currentResolution;
         GetScreenSizeFromAndroid(res.width, res.height);

        // Both roots get the same value; a root without a CanvasScaler is skipped.
        CanvasScaler canvasScaler = UIPopupManager.Get.UIPopupRoot.GetComponent<CanvasScaler>();
        if (canvasScaler != null)
        {
            canvasScaler.matchWidthOrHeight = UIScale;
        }

        canvasScaler = UIPopupManager.Get.UIModalRoot.GetComponent<CanvasScaler>();
        if (canvasScaler != null)
        {
            canvasScaler.matchWidthOrHeight = UIScale;
        }
    }
    private void GetScreenSizeFromAndroid(float width, float height)
    {
        // Height over width is rounded to two places, then matched exactly against known ratios.
        // For example, 1080x1920 gives 1.78 and UIScale 0 (match width), and 1536x2048 gives 1.33
        // and 0.957 (mostly height).
        float res = (float)Math.Round(height / width, 2);

        if (res == 2.06f)
        {
            UIScale = 0f;
        }

        if (res == 2f)
        {
            UIScale = 0f;
        }            
        else if (res == 1.78f)
        {
            UIScale = 0f;
        }            
        else if (res == 1.6f || res == 1.59f)
        {
            UIScale = 0.824f;
        }            
        else if (res == 1.5f)
        {
            UIScale = 0.953f;
        }            
        else if (res == 1.33f)
        {
            UIScale = 0.957f;
        }            
        else if (res == 1.25f)
        {
            UIScale = 0.824f;
        }                     

        else if (res == 1.67f)
        {
            UIScale = 0.824f;
        }
        else
        {
            // Any ratio not listed falls back to matching width.
            UIScale = 0;
        }
    }

}
