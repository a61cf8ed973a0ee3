/*
 * Stores a Tags object as JSON in highlightData.json under the application's data folder. Load
 * fills the given object from the file if the file exists, and Save writes it out, creating or
 * replacing the file, so the two share one path and one format.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HighlightData
{
    static string path;
    static string jsonString;
    static public void Load(Tags tags)
    {
        path = Application.dataPath + "/highlightData.json";
        if (System.IO.File.Exists(path))
        {
            jsonString = System.IO.File.ReadAllText(path);
            // FromJsonOverwrite fills the caller's existing object instead of creating a new one,
            // so a missing file leaves the tags unchanged.
            JsonUtility.FromJsonOverwrite(jsonString, tags);
        }
    }

    static public void Save(Tags tags)
    {
        path = Application.dataPath + "/highlightData.json";
        if (System.IO.File.Exists(path))
        {
            jsonString = JsonUtility.ToJson(tags);
            System.IO.File.WriteAllText(path, jsonString);
        }
        else
        {
            jsonString = JsonUtility.ToJson(tags);
            System.IO.File.WriteAllText(path, jsonString);
        }
    }
}
[System.Serializable]
public class Tags
{
    [SerializeField]
    public List<string> tagNames = new List<string>();
    [SerializeField]
    public List<Color> tagColors = new List<Color>();

    public List<int> instanceID = new List<int>();
}
