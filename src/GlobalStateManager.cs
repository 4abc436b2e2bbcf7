/*
 * Holds the game's persistent settings and progress in one lazily created instance. The
 * constructor reads every value through the preferences helper, and most methods that change a
 * value write the full set back at once. The scene manager reads the sound, level, high score and
 * advert state from it, and reports completed levels and finished games to it.
 */
using UnityEngine;

/// <summary>
/// A sigleton to store global game data - scenes, settings, scores, etc. Creates some data if it
/// does not exist eg settings.
/// </summary>
public sealed class GlobalStateManager
{
    /// <summary>
    /// volatile so that a thread finding the reference set also sees the constructed object;
    /// syncRoot guards creation in Instance.
    /// </summary>
    private static volatile GlobalStateManager instance;
    private static object syncRoot = new object();
    
    // settings
    public bool playMusic;
    public bool playSound;
    int highScore;
    bool removedAdverts;
    int gamesPlayed;
    int currentLevel = 1;
    /// <summary>
    /// How many more times ShowExtraInstructions returns true; 5 by default.
    /// </summary>
    private int extraInstrucShown = 5;

    private GlobalStateManager() 
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        LoadSettings();
    }
    
    /// <summary>
    /// Gets the single instance, creating it on first use
    /// </summary>
    public static GlobalStateManager Instance
    {
        get 
        {
            // Double-checked creation: the first test skips the lock once the instance exists, and
            // the second stops two threads that both saw null from each creating one.
            if (instance == null) 
            {
                lock (syncRoot) 
                {
                    if (instance == null) 
                        instance = new GlobalStateManager();
                }
            }
            return instance;
        }
    }
    
    /// <summary>
    /// Leaves the extra-instructions counter unchanged.
    /// </summary>
    public void ResetSettingsToDefault()
    {
        playMusic = true;
        playSound = true;
        removedAdverts = false;
        highScore = 0;
        currentLevel = 1;
        gamesPlayed = 0;
        SaveSettings();
    }
    
    public void LoadSettings()
    {
        // Keys and defaults here must match those written in SaveSettings. A missing key yields
        // the default, so a first run plays sound, shows adverts and starts at level 1.
        playMusic = DRALADEXPlayerPrefs.GetBool("playMusic", true);
        playSound = DRALADEXPlayerPrefs.GetBool("playSound", true);
        removedAdverts = DRALADEXPlayerPrefs.GetBool("removedAdverts", false);
        highScore = DRALADEXPlayerPrefs.GetInt("highScore", 0);
        currentLevel = DRALADEXPlayerPrefs.GetInt("currentLevel", 1);
        gamesPlayed = DRALADEXPlayerPrefs.GetInt("gamesPlayed", 0);
        extraInstrucShown = DRALADEXPlayerPrefs.GetInt("extraInstruc", 5);
    }
        
    public void SaveSettings()
    {
        DRALADEXPlayerPrefs.SetBool("playMusic", this.playMusic);
        DRALADEXPlayerPrefs.SetBool("playSound", this.playSound);
        DRALADEXPlayerPrefs.SetBool("removedAdverts", this.removedAdverts);
        DRALADEXPlayerPrefs.SetInt("highScore", this.highScore);
        DRALADEXPlayerPrefs.SetInt("currentLevel", this.currentLevel);
        DRALADEXPlayerPrefs.SetInt("gamesPlayed", this.gamesPlayed);
        DRALADEXPlayerPrefs.SetInt("extraInstruc", this.extraInstrucShown);
    }

    /// <summary>
    /// Counts every finished game and saves, even when no record is set. A score equal to the high
    /// score is not a new best.
    /// </summary>
    public bool GameOverScored(int score)
    {
        bool newHighScore = false;
        gamesPlayed++;

        if (score > highScore)
        {
            highScore = score;
            newHighScore = true;
        }

        SaveSettings();
        return newHighScore;

    }

    /// <summary>
    /// Counts down across sessions: with 1 left it returns true and stores 0, and every later call
    /// returns false.
    /// </summary>
    public bool ShowExtraInstructions()
    {
        bool extra = (extraInstrucShown > 0);
        if (extra)
        {
            extraInstrucShown--;
            SaveSettings();
        }
        return extra;
    }

    public int GetHighScore()
    {
        return highScore;
    }

    /// <summary>
    /// Returns the new level number, already saved.
    /// </summary>
    public int CurrentLevelCompleted()
    {
        currentLevel++;
        SaveSettings();
        return currentLevel;
    }

    public void AllLevelsCompleted()
    {
        currentLevel = 1;
        SaveSettings();
    }

    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public void SetCurrentLevelDEBUG(int i)
    {
        currentLevel=i;
        SaveSettings();
    }
    #region removeAdverts

    public bool IsAdvertsRemoved()
    {
        return removedAdverts;
    }

    /// <summary>
    /// Only sets the flag in memory; it reaches storage with the next SaveSettings call.
    /// </summary>
    public void AdvertsRemovedPurchased()
    {
        removedAdverts = true;
    }
    #endregion
}
