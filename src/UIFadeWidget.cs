using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen fade between screens: fades to black, runs the callback, fades back. It counts
/// unscaled time, so it also runs while the game is paused.
/// </summary>
public class UIFadeWidget : MonoBehaviour
{
    const float FadeTime = 0.3f;

    private static UIFadeWidget instance = null;
    public static UIFadeWidget Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("UIFadeWidget").AddComponent<UIFadeWidget>();
            }
            return instance;
        }
    }

    Image fadeImage;

    void Awake()
    {
        gameObject.AddComponent<Canvas>();
        fadeImage = gameObject.AddComponent<Image>();
        SetAlpha(0);
    }

    public void StartFadeInOut(Action onMid)
    {
        StartCoroutine(FadeInOut(onMid));
    }

    IEnumerator FadeInOut(Action onMid)
    {
        for (float time = 0; time < FadeTime; time += Time.unscaledDeltaTime)
        {
            SetAlpha(time / FadeTime);
            yield return null;
        }
        SetAlpha(1);

        onMid();

        for (float time = 0; time < FadeTime; time += Time.unscaledDeltaTime)
        {
            SetAlpha(1 - time / FadeTime);
            yield return null;
        }
        SetAlpha(0);
    }

    void SetAlpha(float alpha)
    {
        fadeImage.color = new Color(0, 0, 0, alpha);
    }
}
