/*
 * Wraps Unity PlayerPrefs so that settings, flags, unlock state and game statistics are read and
 * written through typed static methods keyed by the constants below. Booleans are stored as ints,
 * 1 for true and 0 for false, and each getter supplies its own default for a missing key. Setters
 * for ranges and counts reject invalid values with a log instead of writing them. The full-unlock
 * flag is stored as a device-bound hash from MyTools.HashFromUDID rather than as a plain boolean.
 */
using UnityEngine;
using System;

public class PrefsManager : MonoBehaviour {

    /// <summary>
    /// These strings are the stored PlayerPrefs keys; renaming one leaves values saved under the
    /// old name unread.
    /// </summary>
    private const string MUSIC_VOLUME_KEY = "music_volume";
    private const string LANGUAGE_SETTING_KEY = "language";
    private const string FRESH_GAME_KEY = "isFresh";
    private const string VSYNC_SETTING_KEY = "vsync";
    private const string SOFTWARE_CURSOR_SETTING_KEY = "softwareCursor";
    private const string LAST_MANUAL_VERSION_KEY = "lastDownloadedManualVersion";
    private const string USER_NAME_KEY = "userName";
    private const string TUTORIAL_VIEWED_KEY = "tutorialViewed";
    private const string REVIEW_GIVEN_KEY = "wasReviewed";
    private const string FULL_UNLOCK_PROPOSED_KEY = "fullProposed";
    private const string FULL_UNLOCKED_KEY = "fullUnlocked";
    private const string TOTAL_SAVED_KEY = "totalSaved";
    private const string TOTAL_LOST_KEY = "totalLost";
    private const string BEST_NORMAL_DEFUSE_TIME_KEY = "normalTime";
    private const string BEST_CHALLANGE_DEFUSE_TIME_KEY = "challangeTime";
    private const string BEST_EXPERT_DEFUSE_TIME_KEY = "expertTime";
    private const string TOTAL_GAMES_WON_KEY = "gamesWon";
    private const string LAST_REVIEW_GAMES_WON_KEY = "gamesWonOnLastReview";
    private const string TOTAL_GAMES_STARTED_KEY = "gamesStarted";

    #region General
    /// <summary>
    /// Deletes every PlayerPrefs key, including the unlock hash and all statistics, so every getter
    /// below returns its default afterwards.
    /// </summary>
    public static void ResetAllPlayerPrefs() {
        PlayerPrefs.DeleteAll();
    }
    #endregion

    #region Music and Volume
    /// <summary>
    /// Accepts 0 to 1 inclusive; values outside that range are logged in debug builds and the
    /// stored volume stays unchanged.
    /// </summary>
    public static void SetMusicVolume(float volume) {
        if (volume >= 0f && volume <= 1f) {
            PlayerPrefs.SetFloat(MUSIC_VOLUME_KEY, volume);
        } else {
            if (Debug.isDebugBuild) Debug.LogError("Music volume out of range");
        }
    }
    /// <summary>
    /// Returns 0.8 until a volume has been saved.
    /// </summary>
    public static float GetMusicVolume() {
        return PlayerPrefs.GetFloat(MUSIC_VOLUME_KEY, 0.8f);
    }
    /// <summary>
    /// Stores the code as given, with no validation; SettingsController passes it lowercased.
    /// </summary>
    public static void SetGameLanguage(string languageCode) {
        PlayerPrefs.SetString(LANGUAGE_SETTING_KEY, languageCode);
    }
    /// <summary>
    /// Returns "undefined" when no language has been saved.
    /// </summary>
    public static string GetGameLanguage() {
        return PlayerPrefs.GetString(LANGUAGE_SETTING_KEY, "undefined");
    }
    #endregion

    #region Setting flags
    public static void SetIsFreshGame(bool isFresh)
    {
        if (isFresh) {
            PlayerPrefs.SetInt(FRESH_GAME_KEY, 1);
        } else if (!isFresh) {
            PlayerPrefs.SetInt(FRESH_GAME_KEY, 0);
        }
    }
    /// <summary>
    /// A missing key reads as 1, so a new install counts as fresh until SetIsFreshGame(false) is
    /// stored; any value other than 1 reads as false.
    /// </summary>
    public static bool GetIsFreshGame()
    {
        int isFresh;
        isFresh = PlayerPrefs.GetInt(FRESH_GAME_KEY, 1);
        if (isFresh == 1) {
            return true;
        } else {
            return false;
        }
    }
    public static void SetVSyncEnabled(bool isEnabled) {
        if (isEnabled) {
            PlayerPrefs.SetInt(VSYNC_SETTING_KEY, 1);
        } else if (!isEnabled) {
            PlayerPrefs.SetInt(VSYNC_SETTING_KEY, 0);
        }
    }
    /// <summary>
    /// VSync defaults to off, while the software cursor below defaults to on.
    /// </summary>
    public static bool GetVSyncEnabled() {
        int setting;
        setting = PlayerPrefs.GetInt(VSYNC_SETTING_KEY, 0);
        if (setting == 1) {
            return true;
        } else {
            return false;
        }
    }
    public static void SetSoftwareCursorEnabled(bool isEnabled) {
        if (isEnabled) {
            PlayerPrefs.SetInt(SOFTWARE_CURSOR_SETTING_KEY, 1);
        } else if (!isEnabled) {
            PlayerPrefs.SetInt(SOFTWARE_CURSOR_SETTING_KEY, 0);
        }
    }
    public static bool GetSoftwareCursorEnabled() {
        int setting;
        setting = PlayerPrefs.GetInt(SOFTWARE_CURSOR_SETTING_KEY, 1);
        if (setting == 1) {
            return true;
        } else {
            return false;
        }
    }

    public static void SetLastDownloadedManualVersion(int value) {
        PlayerPrefs.SetInt(LAST_MANUAL_VERSION_KEY, value);
    }

    /// <summary>
    /// -1 signals that no manual version has been stored yet.
    /// </summary>
    public static int GetLastDownloadedManualVersion() {
        return PlayerPrefs.GetInt(LAST_MANUAL_VERSION_KEY, -1);
    }

    public static void SetUserName(string userName)
    {
        PlayerPrefs.SetString(USER_NAME_KEY, userName);
    }
    /// <summary>
    /// Returns an empty string when no name has been saved.
    /// </summary>
    public static string GetUserName()
    {
        return PlayerPrefs.GetString(USER_NAME_KEY, string.Empty);
    }
    public static void SetTutorialViewed(bool wasViewed)
    {
        if (wasViewed)
        {
            PlayerPrefs.SetInt(TUTORIAL_VIEWED_KEY, 1);
        }
        else if (!wasViewed)
        {
            PlayerPrefs.SetInt(TUTORIAL_VIEWED_KEY, 0);
        }
    }
    /// <summary>
    /// Tutorial, review and unlock-proposal flags default to false when missing; only a stored 1
    /// reads as true.
    /// </summary>
    public static bool GetTutorialViewed()
    {
        int wasViewed;
        wasViewed = PlayerPrefs.GetInt(TUTORIAL_VIEWED_KEY, 0);
        if (wasViewed == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static void SetReviewGiven(bool wasReviewed)
    {
        if (wasReviewed)
        {
            PlayerPrefs.SetInt(REVIEW_GIVEN_KEY, 1);
        }
        else if (!wasReviewed)
        {
            PlayerPrefs.SetInt(REVIEW_GIVEN_KEY, 0);
        }
    }
    public static bool GetReviewGiven()
    {
        int wasReviewed;
        wasReviewed = PlayerPrefs.GetInt(REVIEW_GIVEN_KEY, 0);
        if (wasReviewed == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public static void SetFullUnlockProposed(bool wasProposed)
    {
        if (wasProposed)
        {
            PlayerPrefs.SetInt(FULL_UNLOCK_PROPOSED_KEY, 1);
        }
        else if (!wasProposed)
        {
            PlayerPrefs.SetInt(FULL_UNLOCK_PROPOSED_KEY, 0);
        }
    }
    public static bool GetFullUnlockProposed()
    {
        int wasPropsed;
        wasPropsed = PlayerPrefs.GetInt(FULL_UNLOCK_PROPOSED_KEY, 0);
        if (wasPropsed == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// When unlocking, the stored value is the hash of password plus this device's identifier; when
    /// locking, a fixed marker is stored that can never equal a 64-character hex hash.
    /// </summary>
    public static void SetFullUnlocked(bool isUnlocked, string password)
    {
        if (isUnlocked)
        {
            PlayerPrefs.SetString(FULL_UNLOCKED_KEY, MyTools.HashFromUDID(password));
        }
        else if (!isUnlocked)
        {
            PlayerPrefs.SetString(FULL_UNLOCKED_KEY, "notUlocked");
        }
    }
    /// <summary>
    /// Hashes the given password the same way and compares it with the stored string, so it is true
    /// when the stored hash came from the same password on the same device.
    /// </summary>
    public static bool GetFullUnlocked(string password)
    {
        string passwordValue;
        passwordValue = PlayerPrefs.GetString(FULL_UNLOCKED_KEY, "notUnlocked");
        if (string.Equals(passwordValue, MyTools.HashFromUDID(password)))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion

    #region Game stats and score
    /// <summary>
    /// Overwrites the stored total with the given value rather than adding to it; negative values
    /// are dropped with a debug-build log, so zero is the lowest total.
    /// </summary>
    public static void SetTotalSavedCivilians(int newSavedCiviliansCount)
    {
        if (newSavedCiviliansCount >= 0)
        {
            PlayerPrefs.SetInt(TOTAL_SAVED_KEY, newSavedCiviliansCount);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError("Trying to set negative value of saved civilians (can only be >= 0)");
        }
    }
    public static int GetTotalSavedCivilians()
    {
        return PlayerPrefs.GetInt(TOTAL_SAVED_KEY, 0);
    }
    public static void SetTotalLostCivilians(int newLostCiviliansCount)
    {
        if (newLostCiviliansCount >= 0)
        {
            PlayerPrefs.SetInt(TOTAL_LOST_KEY, newLostCiviliansCount);
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError("Trying to set negative value of lost civilians (can only be >= 0)");
        }
    }
    public static int GetTotalLostCivilians()
    {
        return PlayerPrefs.GetInt(TOTAL_LOST_KEY, 0);
    }
    /// <summary>
    /// Writes the given time whether or not it beats the stored one, so comparing with GetBestTime
    /// is up to the caller; zero or negative times are rejected, and a difficulty without a case is
    /// ignored.
    /// </summary>
    public static void SetBestTime(TimeDifficulty difficulty, float time)
    {
        if(time > 0)
        {
            switch (difficulty)
            {
                case TimeDifficulty.Normal:
                    PlayerPrefs.SetFloat(BEST_NORMAL_DEFUSE_TIME_KEY, time);
                    break;
                case TimeDifficulty.Challenge:
                    PlayerPrefs.SetFloat(BEST_CHALLANGE_DEFUSE_TIME_KEY, time);
                    break;
                case TimeDifficulty.Expert:
                    PlayerPrefs.SetFloat(BEST_EXPERT_DEFUSE_TIME_KEY, time);
                    break;
            }
        }
        else
        {
            if (Debug.isDebugBuild) Debug.LogError("Defuse time value cannot be negative or 0");
        }
    }
    /// <summary>
    /// 0 means no best time is stored for that difficulty; a difficulty without a case also returns
    /// 0.
    /// </summary>
    public static float GetBestTime(TimeDifficulty difficulty)
    {
        switch (difficulty)
        {
            case TimeDifficulty.Normal:
                return PlayerPrefs.GetFloat(BEST_NORMAL_DEFUSE_TIME_KEY, 0f);
            case TimeDifficulty.Challenge:
                return PlayerPrefs.GetFloat(BEST_CHALLANGE_DEFUSE_TIME_KEY, 0f);
            case TimeDifficulty.Expert:
                return PlayerPrefs.GetFloat(BEST_EXPERT_DEFUSE_TIME_KEY, 0f);
            default:
                return 0f;
        }
    }

    /// <summary>
    /// Unlike the civilian counters, the game counters log negative values with LogException in
    /// every build, not only in debug builds.
    /// </summary>
    public static void SetTotalGamesWonCount(int newGameWonCount)
    {
        if (newGameWonCount >= 0)
        {
            PlayerPrefs.SetInt(TOTAL_GAMES_WON_KEY, newGameWonCount);
        }
        else
        {
            Debug.LogException(new Exception("Trying to set negative value of games won count (can only be >= 0)"));
        }
    }
    public static int GetTotalGamesWonCount()
    {
        return PlayerPrefs.GetInt(TOTAL_GAMES_WON_KEY, 0);
    }

    public static void SetLastReviewAskWonCount(int newCount)
    {
        if (newCount >= 0)
        {
            PlayerPrefs.SetInt(LAST_REVIEW_GAMES_WON_KEY,newCount);
        }
        else
        {
            Debug.LogException(new Exception("Trying to set negative value of last review ask count (can only be >= 0)"));
        }
    }
    public static int GetLastReviewAskWonCount()
    {
        // -1 means nothing has been stored yet, which differs from a recorded count of 0; the
        // setter never writes a negative value.
        return PlayerPrefs.GetInt(LAST_REVIEW_GAMES_WON_KEY, -1);
    }

    public static void SetTotalGamesStartedCount(int newGamesStartedCount)
    {
        if (newGamesStartedCount >= 0)
        {
            PlayerPrefs.SetInt(TOTAL_GAMES_STARTED_KEY, newGamesStartedCount);
        }
        else
        {
            Debug.LogException(new System.Exception("Trying to set negative value of games started (can only be >= 0)"));
        }
    }
    public static int GetTotalGamesStartedCount()
    {
        return PlayerPrefs.GetInt(TOTAL_GAMES_STARTED_KEY, 0);
    }

    #endregion
}
