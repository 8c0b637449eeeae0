/*
 * Shows a local HTML document in a native web view sized to the popup's webView rectangle, with a
 * title looked up from the text key passed in args[0]. The web view is created and loaded once
 * when the popup wakes, and Close destroys both it and the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPrivacyPolicySetting : UIPopup
{
    private WebViewObject webViewObject;

    public string HtmlFileName;

    void Start()
    {

    }

    void Update()
    {
    }

    protected override void OnAwake()
    {
        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init((msg) =>
        {
        });

        // Layout is measured against a 720-unit-wide reference and the margins are scaled to
        // pixels, e.g. a 1440x2560 screen gives scale 2, and a 600x1000 webView gives reference
        // margins of 60 and 140, so 120 pixels left and right and 280 top and bottom.
        float scale = Screen.width / 720f;
        RectTransform webViewRect = Utility.GetComponent<RectTransform>(transform, "webView");
        float width = 720.0f - webViewRect.sizeDelta.x;
        float height = Screen.height / scale - webViewRect.sizeDelta.y;
        // Abs keeps each margin non-negative when webView is larger than the reference area.
        int marginLeft = (int)Mathf.Abs(width / 2);
        int marginTop = (int)Mathf.Abs(height / 2);
        int marginRight = (int)Mathf.Abs(width / 2);
        int marginBottom = (int)Mathf.Abs(height / 2);

        int scaledMarginLeft = (int)(marginLeft * scale);
        int scaledMarginTop = (int)(marginTop * scale);
        int scaledMarginRight = (int)(marginRight * scale);
        int scaledMarginBottom = (int)(marginBottom * scale);

        webViewObject.SetMargins(scaledMarginLeft, scaledMarginTop, scaledMarginRight, scaledMarginBottom);
        webViewObject.LoadURL(Utility.LocalFilePath_Android(HtmlFileName));
    }
    protected override void OnShow()
    {
        webViewObject.SetVisibility(true);

        Utility.GetComponent<Text>(transform, "Text_1").text = TableText.Get.GetUIText(args[0] as string);
    }

    protected override void OnBack()
    {
        Close();
    }

    public override void Close()
    {
        if (webViewObject != null)
        {
            // The web view lives on its own GameObject, not a child of the popup, so destroying
            // the popup alone would leave it behind.
            GameObject.Destroy(webViewObject.gameObject);
        }
        UIPopupManager.Get.DestroyUI(this.name);
    }
}
