// Stand-in for the Firebase Analytics SDK (Firebase.Analytics): each event is appended to persistentDataPath/analytics.log.
using System.IO;
using UnityEngine;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string line = name;
            foreach (Parameter parameter in parameters)
            {
                line += " " + parameter.Name + "=" + parameter.Value;
            }

            // Unlike the SDK, which uploads events, this appends one name=value line per event to
            // a local file.
            File.AppendAllText(Path.Combine(Application.persistentDataPath, "analytics.log"), line + "\n");
            Debug.Log("Analytics: " + line);
        }
    }

    public class Parameter
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public Parameter(string parameterName, string parameterValue)
        {
            Name = parameterName;
            Value = parameterValue;
        }

        public Parameter(string parameterName, long parameterValue)
        {
            Name = parameterName;
            Value = parameterValue.ToString();
        }
    }
}
