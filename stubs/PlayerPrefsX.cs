// Replacement for the community PlayerPrefsX helper: arrays kept in PlayerPrefs as JSON strings.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    static T[] Get<T>(string key) => PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key)) : new T[0];

    public static string[] GetStringArray(string key) => Get<string>(key);
    public static void SetStringArray(string key, string[] value) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
    public static int[] GetIntArray(string key) => Get<int>(key);
    public static void SetIntArray(string key, int[] value) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(value));
}
