/*
 * Reads and writes one best score in PlayerPrefs under a fixed key.
 */
using System;
using UnityEngine;

[Serializable]
public class ScoreUtils
{
    public static string PREFERENCE_KEY = "com.fenredor.threespuzzle.bestscore";

    public static int getBest()
    {
        // No stored value yet gives 0.
        if (!PlayerPrefs.HasKey(PREFERENCE_KEY))
        {
            return 0;
        }

        return PlayerPrefs.GetInt(PREFERENCE_KEY);
    }

    /// <summary>
    /// Overwrites the stored value without comparing it to the current best.
    /// </summary>
    public static void saveBest(int score)
    {
        PlayerPrefs.SetInt(PREFERENCE_KEY, score);
    }
}
