using UnityEngine;

/// <summary>
/// The level-selection screen. CoinCatcher reads levelsNumber when a level's car is created.
/// </summary>
public class LevelSlectionListener : MonoBehaviour
{
    public static int levelsNumber;

    /// <summary>
    /// Called by a level button with its level number. Level 1 is always open; a later level opens
    /// once "LevelsLock", the highest unlocked level, has reached it. A locked level changes nothing.
    /// </summary>
    public void SelectLevel(int level)
    {
        if (level == 1 || PlayerPrefs.GetInt("LevelsLock") >= level)
        {
            levelsNumber = level;
        }
    }
}
