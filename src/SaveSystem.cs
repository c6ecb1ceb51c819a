/*
 * Writes a PlayerData built from the player with DataContractSerializer to player.save in
 * Application.persistentDataPath, replacing any earlier file, and reads it back. When the file is
 * missing, an error is logged and null is returned, so callers must handle null.
 * persistentDataPath must be set before either call.
 */
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;

public static class SaveSystem
{
    static string SavePath => Path.Combine(Application.persistentDataPath, "player.save");

    public static void SavePlayer(Player player)
    {
        using (FileStream stream = new FileStream(SavePath, FileMode.Create))
        {
            new DataContractSerializer(typeof(PlayerData)).WriteObject(stream, new PlayerData(player));
        }
    }

    public static PlayerData LoadPlayer()
    {
        if (!File.Exists(SavePath))
        {
            Debug.LogError("Save file not found in " + SavePath);
            return null;
        }
        using (FileStream stream = new FileStream(SavePath, FileMode.Open))
        {
            // PlayerData is [Serializable]: its fields are read back without calling its constructor.
            return (PlayerData)new DataContractSerializer(typeof(PlayerData)).ReadObject(stream);
        }
    }
}
