// Stand-in for the Unity engine (UnityEngine.SocialPlatforms.Local): the social platform kept on the device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; set; }

        public string id
        {
            get { return "local"; }
        }

        // Signs the player in at once.
        public void Authenticate(Action<bool, string> callback)
        {
            authenticated = true;
            callback?.Invoke(true, "");
        }
    }

    public class Score : IScore
    {
        public Score(string userID, long value)
        {
            this.userID = userID;
            this.value = value;
        }

        public string userID { get; }

        public long value { get; }
    }

    // Keeps, once the player has signed in, the best score of each leaderboard and the progress of each
    // achievement in persistentDataPath/social.txt ("Leaderboard|Achievement <tab> id <tab> value" a line).
    public class Local : ISocialPlatform
    {
        private readonly LocalUser user = new LocalUser();

        public ILocalUser localUser
        {
            get { return user; }
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "social.txt"); }
        }

        // Read from the file at each use.
        private static SortedDictionary<string, double> Kept
        {
            get
            {
                SortedDictionary<string, double> kept = new SortedDictionary<string, double>(StringComparer.Ordinal);
                foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
                {
                    int tab = line.LastIndexOf('\t');
                    kept[line.Substring(0, tab)] = double.Parse(line.Substring(tab + 1), CultureInfo.InvariantCulture);
                }
                return kept;
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool done = Keep("Leaderboard", board, score);
            callback?.Invoke(done);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool done = Keep("Achievement", achievementID, progress);
            callback?.Invoke(done);
        }

        // The local player's kept score of that board, if any.
        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            List<IScore> scores = new List<IScore>();
            if (localUser.authenticated && Kept.TryGetValue("Leaderboard\t" + leaderboardID, out double best))
            {
                scores.Add(new Score(localUser.id, (long)best));
            }
            callback(scores.ToArray());
        }

        public void ShowAchievementsUI()
        {
            Show("Achievement");
        }

        public void ShowLeaderboardUI()
        {
            Show("Leaderboard");
        }

        // Keeps the value when it beats the kept one; false when the player has not signed in.
        private bool Keep(string kind, string id, double value)
        {
            if (!localUser.authenticated)
            {
                return false;
            }
            SortedDictionary<string, double> kept = Kept;
            string key = kind + "\t" + id;
            if (!kept.TryGetValue(key, out double best) || value > best)
            {
                kept[key] = value;
                File.WriteAllLines(FilePath, kept.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
            }
            return true;
        }

        private void Show(string kind)
        {
            string[] lines = Kept.Where(p => p.Key.StartsWith(kind + "\t")).Select(p => p.Key.Substring(kind.Length + 1) + " = " + p.Value.ToString(CultureInfo.InvariantCulture)).ToArray();
            Debug.Log(kind + "s: " + (lines.Length > 0 ? string.Join(", ", lines) : "none"));
        }
    }
}
