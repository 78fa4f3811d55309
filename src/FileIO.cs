using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Saves and loads data as XML, in Resources (written where the editor keeps them, read through
/// Resources.Load) or under persistentDataPath.
/// </summary>
public static class FileIO
{
    public static void Save<T>(T data, string name, bool inResources)
    {
        string folder = inResources ? Path.Combine(Application.dataPath, "Resources") : Application.persistentDataPath;
        Directory.CreateDirectory(folder);
        using (StreamWriter writer = new StreamWriter(Path.Combine(folder, name + ".xml")))
        {
            new XmlSerializer(typeof(T)).Serialize(writer, data);
        }
    }

    /// <summary>
    /// Gives default(T) when there is no file.
    /// </summary>
    public static T Load<T>(string name, bool inResources)
    {
        string text = null;
        if (inResources)
        {
            TextAsset asset = Resources.Load<TextAsset>(name);
            if (asset != null)
                text = asset.text;
        }
        else if (File.Exists(Path.Combine(Application.persistentDataPath, name + ".xml")))
        {
            text = File.ReadAllText(Path.Combine(Application.persistentDataPath, name + ".xml"));
        }

        if (text == null)
            return default(T);
        return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(text));
    }
}
