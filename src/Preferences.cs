using UnityEngine;

/// <summary>
/// Saved progress: the level being played and the highest unlocked level, kept in PlayerPrefs.
/// Both are 1 when never saved, since LevelManager indexes Levels[Level-1].
/// </summary>
public class Preferences
{
    public static readonly Preferences Instance = new Preferences();

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    public int LevelUnlock
    {
        get { return PlayerPrefs.GetInt("LevelUnlock", 1); }
        set { PlayerPrefs.SetInt("LevelUnlock", value); }
    }
}
