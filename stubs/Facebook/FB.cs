// Stand-in for the Facebook SDK for Unity (Facebook.Unity): headless, no network; signing in succeeds and a share logs its link.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public static class FB
    {
        private class Result : ILoginResult, IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
        }

        public static bool IsLoggedIn { get; private set; }

        public static void Init()
        {
        }

        /// <summary>
        /// Unlike the SDK, which opens a login dialog and answers later, this signs in at once and
        /// calls back synchronously with no error.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            IsLoggedIn = true;
            Debug.Log("Facebook: logged in (" + string.Join(", ", permissions) + ")");
            callback(new Result());
        }

        public static void LogOut()
        {
            IsLoggedIn = false;
            Debug.Log("Facebook: logged out");
        }

        public static void ShareLink(Uri contentURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("Facebook: shared " + contentURL);
            callback(new Result());
        }
    }
}
