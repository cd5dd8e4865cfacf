// Stands in for PlayerPrefsX (ArrayPrefs2): a string array kept as JSON text under one
// PlayerPrefs key.
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray));
        return true;
    }

    // With nothing stored under key: an array of defaultSize entries, each defaultValue.
    public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
    {
        if (PlayerPrefs.HasKey(key))
            return JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key));
        string[] result = new string[defaultSize];
        for (int i = 0; i < defaultSize; i++)
            result[i] = defaultValue;
        return result;
    }
}
