// Stand-in for the Unity engine (UnityEngine.WWW, AndroidJavaObject, AndroidJavaClass): local files only, no Android.
using System;
using System.IO;
using System.Net;

namespace UnityEngine
{
	// Reads file:// URLs at once.
	public class WWW
	{
		public WWW(string url)
		{
			try
			{
				bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public byte[] bytes { get; }
		public string error { get; }
		public bool isDone { get { return true; } }

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}
	}

	public class AndroidJavaObject
	{
		public AndroidJavaObject()
		{
			throw new NotSupportedException("No Android here.");
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			throw new NotSupportedException("No Android here.");
		}

		public FieldType Get<FieldType>(string fieldName)
		{
			throw new NotSupportedException("No Android here.");
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			throw new NotSupportedException("No Android here.");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
