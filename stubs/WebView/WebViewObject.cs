// Stand-in for the unity-webview plugin (WebViewObject): headless; showing a page logs its path and <title>.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    private string url;
    private bool visible;

    /// <summary>
    /// Ignores cb and never calls it, unlike the plugin, where it receives messages from the page.
    /// </summary>
    public void Init(Action<string> cb = null)
    {
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
    }

    public void LoadURL(string url)
    {
        this.url = url;
        if (visible)
        {
            ShowPage();
        }
    }

    public void SetVisibility(bool v)
    {
        bool show = v && !visible;
        visible = v;
        if (show && url != null)
        {
            ShowPage();
        }
    }

    private void ShowPage()
    {
        string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
        if (!File.Exists(path))
        {
            Debug.LogError("WebView: page not found: " + path);
            return;
        }
        Match title = Regex.Match(File.ReadAllText(path), "<title>(.*?)</title>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        Debug.Log("WebView: " + path + " \"" + title.Groups[1].Value.Trim() + "\"");
    }
}
