/*
 * Collects static helpers used across the game: debug logging that compiles away without
 * DEVELOPER, Android streaming-asset access, enum parsing, UI visibility and child lookup, memory
 * cleanup, AES string encryption to Base64, a coroutine position tween and Android version
 * queries. Encrypt and Decrypt must share one key and identical cipher settings.
 * UIEventDelegateUtils registers a click-sound hook ahead of each Button or Toggle callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class Utility
{
    /// <summary>
    /// Because of Conditional, calls to this and every log wrapper below are removed at compile
    /// time, arguments included, unless DEVELOPER is defined where the call is compiled.
    /// </summary>
    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void Log(string log)
    {
        Debug.Log(log);
    }

    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void LogWarning(string log)
    {
        Debug.LogWarning(log);
    }

    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void LogError(string log)
    {
        Debug.LogError(log);
    }

    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void LogFormat(string format, params object[] args)
    {
        Debug.LogFormat(format, args);
    }

    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void LogWarningFormat(string format, params object[] args)
    {
        Debug.LogWarningFormat(format, args);
    }
    [System.Diagnostics.Conditional("DEVELOPER")]
    public static void LogErrorFormat(string format, params object[] args)
    {
        Debug.LogErrorFormat(format, args);
    }

    // 안드로이드에서 스트리밍에셋 폴더에 있는 파일 읽기가 불가능.
    // file:// <- 이것과 존재 여부 파악.
    public static string LocalFilePath_Android(string fileName)
    {
        string originPath = System.IO.Path.Combine(Application.streamingAssetsPath, fileName);

        string persistentPath = Application.persistentDataPath + "/" + fileName; // 대상 경로

        // 디바이스에서 파일 읽기.
        if (originPath.Contains("://"))
        {
            WWW www = new WWW(originPath);
            // Spins until the request ends, blocking the calling thread.
            while (!www.isDone) {; } // 기다리기.

            if (String.IsNullOrEmpty(www.error))
            {
                System.IO.File.WriteAllBytes(persistentPath, www.bytes); // Persistent 폴더에 파일 쓰기
            }

            return "file://" + persistentPath;  // 최종 결과물
        }

        return originPath; // PC에서 무사히 읽음.
    }


    /// <summary>
    /// Returns default(T) for empty input, for a non-enum T, or for text that Enum.Parse rejects.
    /// Matching is case-sensitive, so "Google" gives ESocialType.Google but "google" throws, is
    /// caught and gives Guest.
    /// </summary>
    public static T ParseAsEnum<T>(this string value)
    {
        Type type = typeof(T);
        if (!string.IsNullOrEmpty(value) && type.IsEnum)
        {
            try
            {
                return (T)Enum.Parse(type, value);
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        return default(T);
    }

    #region Extension
    /// <summary>
    /// Each SetVisible toggles the whole GameObject, children included.
    /// </summary>
    public static void SetVisible(this Button button, bool visible)
    {
        button.gameObject.SetActive(visible);
    }

    public static void SetVisible(this Text text, bool visible)
    {
        text.gameObject.SetActive(visible);
    }

    public static void SetVisible(this Image image, bool visible)
    {
        image.gameObject.SetActive(visible);
    }

    public static void SetVisible(this Transform transform, bool visible)
    {
        transform.gameObject.SetActive(visible);
    }

    public static void SetVisible(this Toggle toggle, bool visible)
    {
        toggle.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Uses Transform.Find, so childName may be a slash-separated path. Returns null with a warning
    /// when the child or the component is missing.
    /// </summary>
    public static T GetComponent<T>(this Transform parent, string childName) where T : Component
    {
        Transform child = parent.Find(childName);
        if (child != null)
        {
            T component = child.GetComponent<T>();
            if (component == null)
                Debug.LogWarning(string.Format("{0} can't find component '{1}'", childName, typeof(T).Name), child);
            return component;
        }

        Debug.LogWarning(parent.name + " can't find " + childName, parent);
        return null;
    }
    #endregion

    public static void GetMemory()
    {
        Resources.UnloadUnusedAssets();

        System.GC.Collect();
        System.GC.WaitForPendingFinalizers();
    }

    // 암호화
    public static string Encrypt(string input, string key)
    {
        // Empty input returns empty without encrypting, and Decrypt maps empty back to empty.
        if (string.IsNullOrEmpty(input))
        {
            return string.Empty;
        }

        // AES with a 256-bit key, 128-bit blocks, CBC mode and PKCS7 padding. Decrypt repeats
        // these settings, and stored ciphertext only decrypts while both sides match.
        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.KeySize = 256;
        rijndaelManaged.BlockSize = 128;
        rijndaelManaged.Mode = CipherMode.CBC;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        // The key is the string's UTF-8 bytes and must total 16, 24 or 32 bytes, or this setter
        // throws.
        rijndaelManaged.Key = Encoding.UTF8.GetBytes(key);
        rijndaelManaged.IV = new byte[16];

        ICryptoTransform transformer = rijndaelManaged.CreateEncryptor(rijndaelManaged.Key, rijndaelManaged.IV);

        byte[] encrypted = null;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            // Disposing the CryptoStream before ToArray flushes the final padded block. With
            // PKCS7, a 5-byte input becomes 16 bytes, or 24 Base64 characters; a 16-byte input
            // gains a full pad block, giving 32 bytes and 44 characters.
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transformer, CryptoStreamMode.Write))
            {
                byte[] buffer = Encoding.UTF8.GetBytes(input);
                cryptoStream.Write(buffer, 0, buffer.Length);
            }

            encrypted = memoryStream.ToArray();
        }

        return Convert.ToBase64String(encrypted);
    }

    // 복호화
    public static string Decrypt(string input, string key)
    {
        if (string.IsNullOrEmpty(input))
        {
            return string.Empty;
        }

        RijndaelManaged rijndaelManaged = new RijndaelManaged();
        rijndaelManaged.KeySize = 256;
        rijndaelManaged.BlockSize = 128;
        rijndaelManaged.Mode = CipherMode.CBC;
        rijndaelManaged.Padding = PaddingMode.PKCS7;
        rijndaelManaged.Key = Encoding.UTF8.GetBytes(key);
        rijndaelManaged.IV = new byte[16];

        ICryptoTransform transformer = rijndaelManaged.CreateDecryptor();

        byte[] decrypted = null;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transformer, CryptoStreamMode.Write))
            {
                // Bad Base64 throws FormatException here. A wrong key usually throws a padding
                // CryptographicException when the CryptoStream is disposed.
                byte[] buffer = Convert.FromBase64String(input);
                cryptoStream.Write(buffer, 0, buffer.Length);
            }

            decrypted = memoryStream.ToArray();
        }

        return Encoding.UTF8.GetString(decrypted);
    }

    // move transfrom
    public static void DOMove(this Transform transform, Vector3 startPosition, Vector3 endPosition, float time = 1.0f, float delay = 0)
    {
        // Needs a MonoBehaviour on the same GameObject to run the coroutine; without one,
        // StartCoroutine is called on null. The delay defaults to 0 here but to 1 on the coroutine
        // itself.
        MonoBehaviour mono = transform.GetComponent<MonoBehaviour>();
        mono.StartCoroutine(DOMoveCoroutine(transform, startPosition, endPosition, time, delay));
    }

    public static IEnumerator DOMoveCoroutine(Transform transform, Vector3 startPosition, Vector3 endPosition, float time = 1.0f, float delay = 1.0f)
    {
        yield return new WaitForSeconds(delay);

        transform.position = startPosition;

        float count = 0;
        // Progress is elapsed time over duration. With time 1 and 0.02 s frames the factor runs
        // 0.02, 0.04 and so on, and Lerp clamps any overshoot past 1.
        while (count < time)
        {
            count += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, endPosition, count / time);

            yield return null;
        }

        // Ends exactly on endPosition. With time 0 the loop is skipped and the object jumps
        // straight there.
        transform.position = endPosition;
    }

    public static int GetVersionCode()
    {
        // Needs the Android player. Reads versionCode through JNI from the current activity's
        // PackageManager.getPackageInfo with flags 0.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string packageName = currentActivity.Call<string>("getPackageName");
        AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);

        return packageInfo.Get<int>("versionCode");
    }

    public static string GetVersionName()
    {
        // Same JNI path, reading versionName instead.
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaObject pm = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        string packageName = currentActivity.Call<string>("getPackageName");
        AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);

        return packageInfo.Get<string>("versionName");
    }
}

public static class UIEventDelegateUtils
{
    static void ClickSound() // 버튼 클릭 소리
    {
    }
    static void ClickSound(bool value)
    {
    }


    // Button에 기존의 Event가 있는 상태에서 클릭시 소리만 들려주도록
    public static void SetOnClick(this Button button, UnityEngine.Events.UnityAction callback)
    {
        // The sound listener is added first, so it runs before callback. Each call adds both
        // listeners again, so repeated calls fire the callback repeatedly.
        button.onClick.AddListener(ClickSound);

        button.onClick.AddListener(callback);
    }

    public static void SetOnChange(this Toggle toggle, UnityEngine.Events.UnityAction<bool> callback)
    {
        // The bool overload of ClickSound is needed to match UnityAction<bool>.
        toggle.onValueChanged.AddListener(ClickSound);

        toggle.onValueChanged.AddListener(callback);
    }
}
