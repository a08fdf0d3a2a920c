/*
 * Keeps a static sound on/off flag, defaulting to on, and persists it in PlayerPrefs as 1 or 0.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundSettings
{
    public static string SOUND_KEY = "com.fenredor.threespuzzle.sound";
    public static bool sound = true;


    public static void play(AudioSource audio)
    {
        if (sound)
        {
            audio.Play();
        }
    }

    public static void readSoundSettings()
    {
        // With no stored key the flag keeps its current value; any stored nonzero value counts as
        // on.
        if (PlayerPrefs.HasKey(SOUND_KEY))
        {
            int soundState = PlayerPrefs.GetInt(SOUND_KEY);
            sound = (soundState == 0) ? false : true;
        }
    }

    public static void saveSoundSettings()
    {
        int sound_State = sound ? 1 : 0;
        PlayerPrefs.SetInt(SOUND_KEY, sound_State);
    }
}
