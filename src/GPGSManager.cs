/*
 * Wraps Unity's Social API for achievements and leaderboards through one lazily created shared
 * instance, and mirrors reported results into PlayerPrefs. Achievement ids double as PlayerPrefs
 * keys: a key is written only after the platform confirms a report, and AchievementsCheck treats
 * its presence as already reported. Leaderboard ids likewise key a locally kept best score, which
 * the report methods raise and LoadOneShotScore overwrites from the platform's data.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

public class GPGSManager
{
    #region 싱글톤

    private static GPGSManager instance = null;

    public static GPGSManager Get
    {
        get
        {
            if (instance == null)
            {
                instance = new GPGSManager();
            }
            return instance;
        }
    }
    #endregion

    public bool Authenticated
    {
        get
        {
            // Asks the active social platform at each read; nothing is cached here.
            return Social.Active.localUser.authenticated;    
        }
    }

    public void ShowGooglePlayAchievements()
    {
        Social.ShowAchievementsUI();
    }

    public void ShowGooglePlayLeaderBoard()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Each call reports at most one achievement: the first threshold that is reached and not yet
    /// recorded. For stage 120 with nothing recorded, the 50 achievement is sent. The 100 one waits
    /// for a later call, and that call comes only after the 50 key has been saved on success.
    /// </summary>
    public void AchievementsCheck(int _stageNum)
    {
        if (_stageNum >= 50 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_50"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_50");
        }
        else if(_stageNum >= 100 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_100"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_100");
        }
        else if (_stageNum >= 150 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_150"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_150");
        }
        else if (_stageNum >= 200 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_200"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_200");
        }
        else if (_stageNum >= 300 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_300"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_300");
        }
        else if (_stageNum >= 400 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_400"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_400");
        }
        else if (_stageNum >= 500 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_500"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_500");
        }
        else if (_stageNum >= 700 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_700"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_700");
        }
        else if (_stageNum >= 900 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_900"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_900");
        }
        else if (_stageNum >= 1100 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_1100"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_1100");
        }
        else if (_stageNum >= 1300 && !PlayerPrefs.HasKey("ACHIEVEMENT_ID_STAGE_1300"))
        {
            ReportProgress("ACHIEVEMENT_ID_STAGE_1300");
        }
    }

    /// <summary>
    /// 업적 달성 보고 메소드
    /// </summary>
    public void ReportProgress(string _id, float _value = 100)
    {
        // The value is a percentage, so the default 100 marks the achievement complete. A failure
        // leaves the key unset, so the next AchievementsCheck sends it again.
        Social.ReportProgress(_id, _value, (bool success) =>
        {
            if (success)
            {
                PlayerPrefs.SetInt(_id, 1);
            }
            else
            {
                Debug.Log("AchieveProgress Fail");
            }
        });
    }

    /// <summary>
    /// 리더보드 달성 보고 메소드
    /// </summary>
    public void ReportScore(string _id, long _value)
    {
        Social.ReportScore(_value, _id, (bool success) => {
        });
    }

    public int GetPlayerPrefsScore(string _id)
    {
        // Returns 0 when no score has been stored under this id.
        int bestScore = PlayerPrefs.GetInt(_id, 0);
        return bestScore;
    }

    public void ReportOneShotScore(string _id, int _value)
    {
        // Keeps the higher of the stored and new scores locally, but submits the new value
        // regardless: a stored 500 and a value of 300 leave 500 in PlayerPrefs and still send 300.
        if (GetPlayerPrefsScore(_id) < _value)
		{
            PlayerPrefs.SetInt(_id, _value);
        }

        Social.ReportScore(_value, _id, (bool success) => 
        {
            if (success)
            {
                Debug.Log($"ReportScore Success : {_value}{_id}");
            }
            else
            {
                Debug.Log($"ReportScore Fail : {_id}");
            }
        });
    }

    public void ReportInfiniteScore(string _id, int _value)
    {
        // Same rule as ReportOneShotScore: the local best only rises, and every call submits its
        // value.
        if (GetPlayerPrefsScore(_id) < _value)
        {
            PlayerPrefs.SetInt(_id, _value);
        }

        Social.ReportScore(_value, _id, (bool success) =>
        {
            if (success)
            {
                Debug.Log($"ReportScore Success : {_value}{_id}");
            }
            else
            {
                Debug.Log($"ReportScore Fail : {_id}");
            }
        });
    }

    public void LoadOneShotScore(string _id)
    {
        Social.LoadScores(_id, (IScore[] scores) => 
        {
            foreach(IScore iScore in scores)
			{ 
                // Copies only the signed-in player's entry. It replaces the local best even when
                // lower, and the long score is narrowed to int.
                if(Social.localUser.id == iScore.userID)
				{
                    PlayerPrefs.SetInt(_id, (int)iScore.value);
				}          
            }
        });
    }
}
