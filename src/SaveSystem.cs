/*
 * Saves and loads a whole SaveData with BinaryFormatter, and checks for or deletes a save file;
 * each call opens and closes its own file.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One save file a slot, written and read whole.
/// </summary>
public static class SaveSystem
{
    public static bool PathExists(string path)
    {
        return File.Exists(path);
    }

    public static void DeletePath(string path)
    {
        File.Delete(path);
    }

    public static void Save(string path, SaveData data)
    {
        // File.Create replaces any earlier file at the path, so a save overwrites the slot
        // completely.
        using (FileStream stream = File.Create(path))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    public static SaveData Load(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            return (SaveData)new BinaryFormatter().Deserialize(stream);
        }
    }
}
