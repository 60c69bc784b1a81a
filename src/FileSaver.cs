/*
 * Loads a DataContainer from a text file, giving an empty one when the file does not exist, and
 * saves one back as text.
 */
using System.IO;

public static class FileSaver
{
    public static DataContainer LoadFile(string path)
    {
        return File.Exists(path) ? DataContainer.FromString(File.ReadAllText(path)) : new DataContainer();
    }

    public static void SaveFile(string path, DataContainer data)
    {
        File.WriteAllText(path, DataContainer.ToString(data));
    }
}
