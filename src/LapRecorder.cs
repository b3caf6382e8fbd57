/*
 * Records a car's position and rotation every frame during a lap and judges the finished lap in
 * time-trial mode. StartLap clears the list and seeds it with a zero-time snapshot, then Update
 * appends one snapshot per frame while recording is set. When a lap ends, the lap time in
 * hundredths goes to the leaderboard, a lap-time achievement is checked, and the lap becomes the
 * stored ghost if it is at least as fast as the current one. Achievement flags are kept in
 * PlayerPrefs under the achievement id, so unlocking reports true only once. The extension methods
 * derive every lap time from the last snapshot's timestamp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LapRecorder : MonoBehaviour
{

    /// <summary>
    /// One recorded pose; timeStamp is seconds since StartLap, so the last entry's timeStamp is the
    /// lap time.
    /// </summary>
    public struct SnapShot
    {
        public Vector3 position;
        public Quaternion orientation;
        public float timeStamp;
    }

    /// <summary>
    /// Pairs an achievement id with a lap-time limit in hundredths of a second, the unit
    /// LapTimeHundredth produces.
    /// </summary>
    struct Achievement
    {
        public string achievement;
        public Int64 time;
        public Achievement (string achievementName, Int64 time)
        {
            this.achievement = achievementName;
            this.time = time;
        }
    }

    List<SnapShot> animData;
    bool recording;
    float timer;
    public List<SnapShot> GetCurrentLap { get { return animData; } }
    GameData GI { get { return GameData.Instance; } }

    // Mapping from map levelName to the achievement id
    static Dictionary<string, string> mapLevelTo1stPlaceAchievement = new Dictionary<string, string> {
        { "Duck", "quackachieve_quackwin" },
        { "LightHouse", "quackachieve_lighthousewin" },
        { "Valley", "quackachieve_castawaywin" },
        { "Road", "quackachieve_brandswin" },
        { "Road2", "quackachieve_beakingtonwin" },
        { "Road3", "quackachieve_featherstonewin" },
        { "Castle", "quackachieve_wingsorwin" },
        { "Castle2", "quackachieve_ruinswin" },
        { "Castle3", "quackachieve_villagewin" }
    };

    // Map for TimeTrial
    static Dictionary<string, Achievement> mapLevelToTimeAchievement = new Dictionary<string, Achievement> {
        { "Duck", new Achievement ("quackachieve_quacklap", 3092L) }, // 30.92
        { "LightHouse", new Achievement ("quackachieve_lighthouselap", 3649L) }, // 36.49
        { "Valley", new Achievement ("quackachieve_castawaylap", 3539L) }, // 35.39
        { "Road", new Achievement ("quackachieve_brandslap", 3445L) }, // 34.45
        { "Road2", new Achievement ("quackachieve_beakingtonlap", 3129L) }, // 31.29
        { "Road3", new Achievement ("quackachieve_featherstonelap", 4420L) }, // 44.20
        { "Castle", new Achievement ("quackachieve_wingsorlap", 4560L) }, // 45.60
        { "Castle2", new Achievement ("quackachieve_ruinslap", 4120L) }, // 41.20
        { "Castle3", new Achievement ("quackachieve_villagelap", 3880L) } // 38.80
    };

    void Start()
    {
        // A capacity of 3000 holds about 50 seconds at 60 frames per second before the list has to
        // grow.
        animData=new List<SnapShot>(3000);
        recording=false;
        Application.CaptureScreenshot("Quacky.png");
    }

    void Update()
    {
        // Frames are skipped until StartLap runs, so nothing is recorded before the lap begins.
        if(recording==false)
        {
            return;
        }
        // The timer sums frame deltas from zero, so timestamps are relative to the lap start
        // rather than game time.
        timer+=Time.deltaTime;
        SnapShot item;
        item.position=transform.position;
        item.orientation=transform.rotation;
        item.timeStamp=timer;
        animData.Add(item);

    }
    public void StartLap()
    {
        timer=0;
        recording=true;
        // start the lap with the initial position
        animData.Clear();
        // Seeding a zero-time snapshot means a just-started lap already has one entry and a
        // LapTime of 0.
        SnapShot item;
        item.position=transform.position;
        item.orientation=transform.rotation;
        item.timeStamp=0;
        animData.Add(item);
    }



    // TimeTrial lap has ended - features timing, facebook, twitter and ghost mode
    public bool TimeTrialLapEnded (out bool unlockedAchievement)
    {
        // The leaderboard id is the level name. Example: 31.257 s times 100 is 3125.7, which
        // Convert.ToInt64 rounds to 3126.
        ReportScore (animData.LapTimeHundredth (), Application.loadedLevelName);
        unlockedAchievement = CheckTimeforAchievement (animData.LapTimeHundredth ());
        // A null or empty ghost gives LapTime 0, so the first finished lap always becomes the
        // ghost; ties also replace it.
        if (animData.LapTime() <= GI.ghostLap.LapTime() || GI.ghostLap.LapTime() == 0f) {
            GI.ghostLap = animData.ToArray ();
            Debug.LogWarning (String.Format ("New best lap! {0}", GI.ghostLap.LapTimeDisplay()));
            GI.SaveLapData(GI.ghostLap,Application.loadedLevelName+"_Ghost");
            Application.CaptureScreenshot ("Quacky.png");
            // Both share flags are reset so the new best lap counts as not yet posted.
            PauseMenu.facebookScorePosted=false;
            PauseMenu.scoreTweeted=false;
            return true;
        }
        else {
            Debug.LogWarning (String.Format ("Lap time of {0} isn't worth saving!", animData.LapTimeDisplay ()));
        }
        return false;
    }

    // Reports a score to the respective leaderboard
    void ReportScore(long score, string leaderboardID) {
        // Without an authenticated user the score is dropped with no log.
        if (Social.localUser.authenticated) {
            Social.ReportScore(score, leaderboardID, (bool success) => {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    // Reports an achievement
    public static void ReportAchievement (string achievementID) {
        if (Social.localUser.authenticated) {
            // Progress 100.0 reports the achievement as fully complete.
            Social.ReportProgress(achievementID, 100.0, (bool result) => {
                if (result) {
                    Debug.Log("Successfully reported achievement progress");
                } else {
                    Debug.Log("Failed to report achievement");
                }
            });
        }
    }
    // Checks the place for achievement.
    public static bool CheckPlaceforAchievement () {
        // First place achievement
        if (mapLevelTo1stPlaceAchievement.ContainsKey (Application.loadedLevelName)) {
            ReportAchievement (mapLevelTo1stPlaceAchievement [Application.loadedLevelName]);
            // The achievement is reported on every win, but the PlayerPrefs flag makes this return
            // true only on the first win; unknown level names return false.
            if (PlayerPrefs.GetInt (mapLevelTo1stPlaceAchievement [Application.loadedLevelName], 0) == 0) {
                PlayerPrefs.SetInt (mapLevelTo1stPlaceAchievement [Application.loadedLevelName], 1);
                return true;
            }
        }
        return false;
    }

    // Checks the time for achievement.
    bool CheckTimeforAchievement (Int64 score) {
        // Time achievement
        if (mapLevelToTimeAchievement.ContainsKey (Application.loadedLevelName)) {
            // The comparison is strict: on Duck a 3091 lap qualifies and 3092 does not.
            if (score < mapLevelToTimeAchievement [Application.loadedLevelName].time) {
                ReportAchievement (mapLevelToTimeAchievement [Application.loadedLevelName].achievement);
                if (PlayerPrefs.GetInt (mapLevelToTimeAchievement [Application.loadedLevelName].achievement, 0) == 0) {
                    PlayerPrefs.SetInt (mapLevelToTimeAchievement [Application.loadedLevelName].achievement, 1);
                    return true;
                }
            }
        }
        return false;
    }

    // Resets the achievements data
    public static void ResetAchievements (){
        // Only the local PlayerPrefs flags are deleted, so the check methods can return true
        // again; nothing is sent to the social service.
        foreach (KeyValuePair <string, string> pair in mapLevelTo1stPlaceAchievement) {
            if (PlayerPrefs.HasKey (pair.Value)) {
                PlayerPrefs.DeleteKey (pair.Value);
            }
        }
        foreach (KeyValuePair <string, Achievement> pair in mapLevelToTimeAchievement) {
            if (PlayerPrefs.HasKey (pair.Value.achievement)) {
                PlayerPrefs.DeleteKey (pair.Value.achievement);
            }
        }
        // This key is in neither table, so it is cleared on its own.
        if (PlayerPrefs.HasKey("quackachieve_cupwin")) {
            PlayerPrefs.DeleteKey ("quackachieve_cupwin");
        }
    }
}
public static class Extensions
{
    public static float LapTime(this List<LapRecorder.SnapShot> lap)
    {
        if(lap==null || lap.Count<1)
        {
            return 0f;
        }
        // Snapshots are appended in time order, so the last timestamp is the elapsed lap time.
        return lap[lap.Count-1].timeStamp;
    }
    public static Int64 LapTimeHundredth (this List<LapRecorder.SnapShot> lap) {
        // A null or empty lap has LapTime 0, so this yields 0.
        return Convert.ToInt64 (lap.LapTime () * 100);
    }
    public static string LapTimeDisplay(this List<LapRecorder.SnapShot> lap)
    {
        // Dividing by 100 returns seconds with two decimals, e.g. 3126 gives "31.26".
        return String.Format("{0:f2}",lap.LapTimeHundredth()/100.0f);
    }
    /// <summary>
    /// The array overloads mirror the list ones so the saved ghost lap can be timed the same way.
    /// </summary>
    public static float LapTime(this LapRecorder.SnapShot[] lap)
    {
        if(lap==null || lap.Length<1)
        {
            return 0f;
        }
        return lap[lap.Length-1].timeStamp;
    }
    public static Int64 LapTimeHundredth (this LapRecorder.SnapShot[] lap) {
        return Convert.ToInt64 (lap.LapTime () * 100);
    }
    public static string LapTimeDisplay(this LapRecorder.SnapShot[] lap)
    {
        return String.Format("{0:f2}",lap.LapTimeHundredth()/100.0f);
    }
}
