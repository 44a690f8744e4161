namespace Utils;

internal class UtilsFilesWork
{
    public enum EnTargetType
    {
        All,
    }

    /// <summary>
    /// Bare names (no path) of the folders and files in dir, sorted; All takes both.
    /// </summary>
    public static string[] GetAllDirsAndFiles(string dir, EnTargetType targetType)
    {
        return Directory.GetFileSystemEntries(dir).Select(item => Path.GetFileName(item)).Order(StringComparer.Ordinal).ToArray();
    }
}
