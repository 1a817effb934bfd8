/*
 * Stores one whole List<T> per file name under FileUtil.DATA_PATH with BinaryFormatter. Save
 * overwrites the file and Read returns an empty list when the file is missing, so callers read,
 * change and save the full list.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utils
{
    /// <summary>
    /// Saves a list of [Serializable] objects in a file of the application data folder.
    /// </summary>
    public class SerializableFileUtil<T>
    {
        public static List<T> Read(string name)
        {
            string path = Path.Combine(FileUtil.DATA_PATH, name);
            if (!File.Exists(path))
            {
                return new List<T>();
            }
            using (FileStream stream = File.OpenRead(path))
            {
                // The cast assumes the file was written by Save for the same T.
                return (List<T>)new BinaryFormatter().Deserialize(stream);
            }
        }

        public static void Save(List<T> list, string name)
        {
            // CreateDirectory does nothing when the folder exists, so the first save also creates
            // it.
            Directory.CreateDirectory(FileUtil.DATA_PATH);
            using (FileStream stream = File.Create(Path.Combine(FileUtil.DATA_PATH, name)))
            {
                new BinaryFormatter().Serialize(stream, list);
            }
        }
    }
}
