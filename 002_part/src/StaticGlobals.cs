/*
 * Static hub for game state and flow. It caches the player object and the gameplay camera, and
 * holds the paused flag. It turns pausing, level changes, messages and game over into
 * NotificationCentre posts, using the event-name strings declared here. Scene changes are
 * requested through LoadEvent rather than loaded directly. The save helpers pass game session,
 * unlock and preference data through PersistantDataManager, and game sessions are always read from
 * slot sessionNumber.
 */
using UnityEngine;

// Global statics and Functions
public static class StaticGlobals
{
    public enum GameMode
    {
        Normal,
        Hardcore
    }

    // Debug -----------------------------------------------------------------
    public const bool isPlayTesting = false;
    public const bool isDemo = false;
    
    public static bool CanPause
    {
        get { return canPause; }
        set { canPause = value; }
    }

    public static bool IsPaused
    {
        get { return paused; }
    }

    public static GameObject Slinki
    {
        get
        {
            // The object is cached after the first tag lookup. Unity's null check also treats a
            // destroyed object as null, so after the cached player is destroyed, a new object
            // tagged Player is found again.
            if (_Slinki == null)
                _Slinki = GameObject.FindWithTag("Player");
            return _Slinki;
        }
    }

    public static CameraBehavior GameplayCamera
    {
        get
        {
            // Needs a camera tagged MainCamera. If Camera.main is null this line throws; if the
            // CameraBehavior component is missing, null is cached and looked up again on the next
            // access.
            if (_GameplayCamera == null)
                _GameplayCamera = Camera.main.GetComponent<CameraBehavior>();
            return _GameplayCamera;
        }
    }

    /// <summary>
    /// Backs both IsPaused and isPaused, and is changed only by PauseGame and UnPauseGame.
    /// </summary>
    private static bool paused = false;
    private static bool canPause = false;
    private static GameObject _Slinki;
    private static CameraBehavior _GameplayCamera;

    // Notifications Strings -------------------------------------------------
    public static string SlinkiDeathEvent = "OnSlinkiDeath";
    public static string SlinkiDeathStartEvent = "OnSlinkiDeathStartEvent";
    public static string SlinkiHealthChange = "OnSlinkiHealthChange";
    public static string SlinkiNoMoreLives = "OnGameOver";
    public static string SlinkiLoseLife = "AddLife";
    public static string SlinkiSpawnEvent = "OnSlinkiSpawn";
    public static string SlinkiSpawnEndEvent = "OnSlinkiSpawnEnd";

    public static string PauseEvent = "OnPause";
    public static string UnPauseEvent = "OnUnPause";
    public static string TimerEvent = "OnTimerStart";

    public static string MusicEvent = "OnMusicEvent";

    public static string ShowTextEvent = "OnShowText";
    public static string HideTextEvent = "OnHideText";
    public static string ShowDemoMessage = "OnShowDemoMessage";
    public static string ChangeLivesEvent = "OnChangeLives";
    public static string AddAttentionPoint = "OnAddAttentionPoint";
    public static string RemoveAttentionPoint = "OnRemoveAttentionPoint";
    public static string HideGuiEvent = "OnHideGUI";
    /// <summary>
    /// Matches the method name TouchControls defines after registering for this event.
    /// </summary>
    public static string HideControlsEvent = "OnHideControls";

    public static string FadeInEvent = "OnFadeIn";
    public static string FadeInPartialEvent = "OnFadeInPartial";
    public static string FadeOutEvent = "OnFadeOut";
    public static string FadeOutPartialEvent = "OnFadeOutPartial";
    public static string OwlFlash = "OnOwlFlash";

    public static string ShowMenuEvent = "OnShowMenu";
    public static string HideMenuEvent = "OnHideMenu";

    public static string UpdateScoreCounter = "OnUpdateScoreCounter";
    public static string ShowScorePopup = "OnShowScorePopup";
    public static string AddScore = "OnAddScore";
    public static string CaughtCollectable = "OnCaughtCollectable";

    public static string LoadEvent = "OnLoadEvent";
    public static string LevelComplete = "OnLevelComplete";

    public static string DisableManualPause = "OnDisableManualPause";
    public static string EnableManualPause = "OnEnableManualPause";
    
    // Defaults 
    public static string FirstLevel = "forest1";

    /// <summary>
    /// Game session slot used by every session read and save below.
    /// </summary>
    private static int sessionNumber = 1;


    // Level Loading and Main Menu
    public static void ReturnToMenu()
    {
        Debug.Log("Going to Menu");

        // Goes through LoadLevel like the other scene changes, so only a LoadEvent is posted.
        LoadLevel("Start Screen");
    }


    // Pausing
    public static void PauseGame(bool fade = true)
    {
        // The flag is set before any notification is posted. With fade left at its default of
        // true, a partial fade-out is posted before PauseEvent.
        paused = true;
        
        if (fade)
            NotificationCentre.PostNotification(null, StaticGlobals.FadeOutPartialEvent);

        NotificationCentre.PostNotification(null, StaticGlobals.PauseEvent);
    }

    public static void UnPauseGame(bool fade = true)
    {
        // Mirrors PauseGame: clears the flag, optionally posts a partial fade-in, then posts
        // UnPauseEvent.
        paused = false;
        
        if (fade)
            NotificationCentre.PostNotification(null, StaticGlobals.FadeInPartialEvent);

        NotificationCentre.PostNotification(null, StaticGlobals.UnPauseEvent);
    }

    internal static void EndLevel()
    {
		// Loads the level named as next in the current LevelManager's LevelInfo.
		LoadLevel(LevelManager.Instance.LevelInfo.nextLevel);
    }
    public static void ReloadCurrentLevel()
    {
        Debug.Log("Reloading level");
        LoadLevel(Application.loadedLevelName);
    }
    internal static void LoadLevel(string sceneName)
    {
        // No scene is loaded here; the name travels in the notification's dictionary under the key
        // levelName to whichever observer handles LoadEvent.
        NotificationCentre.PostNotification(null, LoadEvent, new System.Collections.Generic.Dictionary<string, object>
        {
            { "levelName", sceneName }
        });

        Debug.Log("Going to next level " + sceneName);
    }

    /// <summary>
    /// Game is paused
    /// </summary>
    public static bool isPaused
    {
        get
        {
            return paused;
        }
    }

    // Save & Load -----------------------------------------------------------

    internal static void SaveLevelResults(LevelInfo inf)
    {
        // Adds time bonus and level score as a long. For example, a bonus of 300 plus a score of
        // 1200 adds 1500 to the cumulative total, and the session then points at the next level
        // before it is saved.
        long totalScore = inf.GetTimeBonus() + inf.CurrentScore;
        var gameSession = GetCurrentGameSession();
        gameSession.cummulativeScore += totalScore;
        gameSession.currentLevel = inf.nextLevel;

        SaveCurrentGameSession();
    }

    public static BRIBEVEL.Data.PersistantData.GameSession GetCurrentGameSession()
    {
        return BRIBEVEL.Data.PersistantData.PersistantDataManager.GetGameSession(sessionNumber);
    }

    public static void SaveCurrentGameSession()
    {
        // Takes no argument: it reads the session for slot sessionNumber and passes that same
        // object to SetGameSession. The unlock and preference savers below follow the same
        // pattern.
        BRIBEVEL.Data.PersistantData.PersistantDataManager.SetGameSession(
            BRIBEVEL.Data.PersistantData.PersistantDataManager.GetGameSession(sessionNumber));
    }

    public static BRIBEVEL.Data.PersistantData.UnlockData GetUnlockables()
    {
        return BRIBEVEL.Data.PersistantData.PersistantDataManager.GetUnlockData();
    }

    public static void SaveUnlockables()
    {
        BRIBEVEL.Data.PersistantData.PersistantDataManager.SetUnlockData(
            BRIBEVEL.Data.PersistantData.PersistantDataManager.GetUnlockData());
    }

    public static BRIBEVEL.Data.PersistantData.Preferences GetPreferences()
    {
        return BRIBEVEL.Data.PersistantData.PersistantDataManager.GetPreferences();
    }

    public static void SavePreferences()
    {
        BRIBEVEL.Data.PersistantData.PersistantDataManager.SetPreferences(
            BRIBEVEL.Data.PersistantData.PersistantDataManager.GetPreferences());
    }

    internal static void QuitGame()
    {
        Application.Quit();
    }

    internal static void DisplayMessage(string text, float duration = 2f)
    {
        // Observers receive the text and a duration, which defaults to 2.
        NotificationCentre.PostNotification(null, StaticGlobals.ShowTextEvent, new System.Collections.Generic.Dictionary<string, object>
        {
            { "text", text },
            { "duration", duration }
        });
    }

    // Game Over
    internal static void ShowGameOver()
    {
        // Posts in this order: GUI hidden, screen faded out, then the game-over event itself.
        NotificationCentre.PostNotification(null, StaticGlobals.HideGuiEvent);
        NotificationCentre.PostNotification(null, StaticGlobals.FadeOutEvent);
        NotificationCentre.PostNotification(null, StaticGlobals.SlinkiNoMoreLives);
    }
    
    internal static void DisplayDemoMessage(string text)
    {
        // Unlike DisplayMessage, only text is sent, with no duration key.
        NotificationCentre.PostNotification(null, StaticGlobals.ShowDemoMessage, new System.Collections.Generic.Dictionary<string, object>
        {
            { "text", text },
        });
    }
}
