/*
 * Holds control settings as static fields and copies them to and from PlayerPrefs. Load uses each
 * field's current value as the fallback when a key is missing, and Save writes every field and
 * then flushes PlayerPrefs to disk.
 */
using UnityEngine;

public static class Options
{
    /* CONTROLS */
    public static bool invertY;
    public static float volume = 1.0f;
    public static float sensitivity = 1.0f;
    public static float deadzone = 0.05f;
    public static bool headMotion;
    public static ChecklistMode checklistMode;

    public static void Default()
    {
        invertY = false;
        volume = 1.0f;
        deadzone = 0.05f;
    }

    public static void Load()
    {
        int invYi = PlayerPrefs.GetInt("Options.InvertY", invertY ? 1 : 0);
        // Booleans are stored as 1 or 0, and any other stored value reads as false.
        invertY = (invYi == 1 ? true : false);
        volume = PlayerPrefs.GetFloat("Options.Volume", volume);
        sensitivity = PlayerPrefs.GetFloat("Options.Sensitivity", sensitivity);
        deadzone = PlayerPrefs.GetFloat("Options.Deadzone", deadzone);

        int headMotioni = PlayerPrefs.GetInt("Options.HeadMotion", headMotion ? 1 : 0);
        // A missing checklist key falls back to ChecklistMode.New rather than to the field's
        // current value.
        checklistMode = (ChecklistMode)PlayerPrefs.GetInt("Options.ChecklistMode", (int)ChecklistMode.New);

        headMotion = (headMotioni == 1 ? true : false);
    }

    public static void Save()
    {
        PlayerPrefs.SetInt("Options.InvertY", invertY ? 1 : 0);
        PlayerPrefs.SetFloat("Options.Volume", volume);
        PlayerPrefs.SetFloat("Options.Sensitivity", sensitivity);
        PlayerPrefs.SetFloat("Options.Deadzone", deadzone);
        PlayerPrefs.SetInt("Options.HeadMotion", headMotion ? 1 : 0);
        PlayerPrefs.SetInt("Options.ChecklistMode", (int)checklistMode);
        PlayerPrefs.Save();
    }
}
