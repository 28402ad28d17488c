/*
 * Keeps each value as a JSON file under persistentDataPath, so key "Player" becomes Player.json;
 * Load on a missing key throws, so callers test HasKey first.
 */
using System.IO;
using UnityEngine;

public static class SaveManager
{
    static string GetPath(string key) => Path.Combine(Application.persistentDataPath, key + ".json");

    public static bool HasKey(string key) => File.Exists(GetPath(key));

    public static T Load<T>(string key) => JsonUtility.FromJson<T>(File.ReadAllText(GetPath(key)));

    public static void Save<T>(string key, T value) => File.WriteAllText(GetPath(key), JsonUtility.ToJson(value));
}
