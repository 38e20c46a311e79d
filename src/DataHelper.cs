using System;
using UnityEngine;

/// <summary>
/// The local save store, on PlayerPrefs (DataLevel deletes keys straight through PlayerPrefs), and
/// the reader of the config tables of the json bundle.
/// </summary>
public static class DataHelper
{
    // Separates the items of a string array saved under one key; the items are Base64 text.
    private const char SEPARATOR = '|';

    public static int LoadInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    // long and bool have no PlayerPrefs form of their own: long is kept as text, bool as 0 or 1.
    public static long LoadLong(string key, long defaultValue = 0)
    {
        string value = PlayerPrefs.GetString(key, string.Empty);
        return value == string.Empty ? defaultValue : long.Parse(value);
    }

    public static float LoadFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static bool LoadBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static string LoadString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static void Save(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    public static void Save(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    public static void Save(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void DeleteData(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// An empty array when nothing is saved under the key.
    /// </summary>
    public static string[] GetStringArray(string key)
    {
        string value = PlayerPrefs.GetString(key, string.Empty);
        return value == string.Empty ? new string[0] : value.Split(SEPARATOR);
    }

    public static void SetStringArray(string key, string[] values)
    {
        Save(key, string.Join(SEPARATOR.ToString(), values));
    }

    /// <summary>
    /// A protobuf message as storable text (Base64 of its bytes).
    /// </summary>
    public static string _Serialize<T>(T obj)
    {
        return Convert.ToBase64String(Serialize.serialize<T>(obj));
    }

    public static T _DeSerialize<T>(string data)
    {
        return Serialize.deserialize<T>(Convert.FromBase64String(data));
    }

    /// <summary>
    /// The JSON text of a config table, as GameRes holds it from the json bundle.
    /// </summary>
    public static string ReadFile(string name)
    {
        return GameRes.GetJson(name);
    }
}
