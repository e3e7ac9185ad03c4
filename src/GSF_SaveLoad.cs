using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Keeps SaveData.Instance in an XML file under Application.persistentDataPath.
/// </summary>
public static class GSF_SaveLoad
{
    private const string FileName = "SaveData.xml";

    private static string SavePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }
    }

    /// <summary>
    /// Replaces SaveData.Instance with the saved progress. A missing or unreadable file leaves the
    /// current instance, a new player's defaults, as it is.
    /// </summary>
    public static void LoadProgress()
    {
        if (!File.Exists(SavePath))
        {
            return;
        }

        try
        {
            XmlSerializer Serializer = new XmlSerializer(typeof(SaveData));
            using (FileStream Stream = File.OpenRead(SavePath))
            {
                SaveData Loaded = Serializer.Deserialize(Stream) as SaveData;
                if (Loaded != null)
                {
                    SaveData.Instance = Loaded;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Saved progress could not be read, starting fresh: " + e.Message);
        }
    }

    /// <summary>
    /// Writes SaveData.Instance, replacing the previous save only once the new one is complete.
    /// </summary>
    public static void SaveProgress()
    {
        string TempPath = SavePath + ".tmp";

        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            XmlSerializer Serializer = new XmlSerializer(typeof(SaveData));
            using (FileStream Stream = File.Create(TempPath))
            {
                Serializer.Serialize(Stream, SaveData.Instance);
            }
            File.Copy(TempPath, SavePath, true);
            File.Delete(TempPath);
        }
        catch (Exception e)
        {
            Debug.LogWarning("Progress could not be saved: " + e.Message);
        }
    }
}
