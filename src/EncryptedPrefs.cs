/*
 * Passes each read, write, key check and delete straight to Unity's PlayerPrefs with the same key
 * and value, so every caller shares one store.
 */
using UnityEngine;

/// <summary>
/// The game's saved values, kept in PlayerPrefs under the caller's key.
/// </summary>
public static class EncryptedPrefs
{
    /// <summary>
    /// Each getter returns its default when the key has not been set.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);

    public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.GetFloat(key, defaultValue);

    public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);

    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

    public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);

    public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);

    /// <summary>
    /// ChallengeData uses this to tell a missing save from a stored one.
    /// </summary>
    public static bool HasKey(string key) => PlayerPrefs.HasKey(key);

    public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
}
