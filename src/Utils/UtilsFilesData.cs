/*
 * Reads content from a target that is either a plain folder or a read-only zip archive, and serves
 * XML objects, text, images and video from whichever one is open. All state is static and shared:
 * TargetOpen sets openDir for a folder or openZip and zipFileName for an archive, and each reader
 * checks openDir first, then openZip. Callers open first, then read, then call TargetClose. Inside
 * an archive, every file is looked up under a top-level folder named after the archive.
 */
using System.IO.Compression;
using XUtils.Xml;

namespace Utils;

#nullable enable
// //////////////////////////////////////////////////////////////////////////

internal class UtilsFilesData
{
    /// <summary>
    /// When a folder is open, openDir holds its full path. When an archive opened successfully,
    /// openZip holds it instead.
    /// </summary>
    private static string? openDir;
    private static ZipArchive? openZip;

    /// <summary>
    /// The archive name without ".zip". For example, "Pack.zip" gives "Pack", so the file "a.xml"
    /// is looked up as the entry "Pack/a.xml".
    /// </summary>
    private static string? zipFileName;
    /// <summary>
    /// The folder where zip videos are extracted. TargetClose deletes it recursively.
    /// </summary>
    private static string? dirTempUnZip;

    // ======================================================================24-10-07
    public static bool TargetOpen(string targetDir, string targetName, string? dirTemp = null)
    {
        // dirTemp is stored even for folder targets, so TargetClose deletes it in both modes.
        dirTempUnZip = dirTemp;

        // Clears the previous target and disposes any earlier archive so its file handle is
        // released before reopening.
        openDir = null; openZip?.Dispose(); openZip = null; zipFileName = null;
        // The suffix check is case-sensitive, so a name ending in ".ZIP" is treated as a folder. A
        // folder target is not checked for existence and always returns true.
        if (!targetName.EndsWith(".zip"))
        { openDir = Path.Combine(targetDir, targetName); return true; }
        // Any failure to open the archive is swallowed. TargetOpen then returns false and every
        // reader returns null.
        try
        {
            openZip = System.IO.Compression.ZipFile.Open(System.IO.Path.Combine(targetDir, targetName), ZipArchiveMode.Read);
            zipFileName = targetName.Substring(0, targetName.Length - 4);
        }
        catch { openZip = null; }
        return openZip != null;
    }
    // ======================================================================24-10-07
    public static T? TargetReadXmlToClass<T>(string targetName) where T : class, new()
    {
        if (openDir != null) { return XmlSerialization03.XmlFileToClass<T>(Path.Combine(openDir, targetName)); }
        if (openZip != null)
        {
            // The match is exact and case-sensitive. Unlike the image and video readers,
            // backslashes in targetName are not converted here.
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + targetName);
            if (foundFile != null) { using var stream = foundFile.Open(); return XmlSerialization03.XmlStreamToClass<T>(stream, false); }
        }
        return null;
    }
    // ======================================================================24-10-07
    public static string[]? TargetReadTxtLines(string targetName)
    {
        // In folder mode a missing file makes File.ReadLines throw, whereas in zip mode a missing
        // entry returns null.
        if (openDir != null) { return File.ReadLines(Path.Combine(openDir, targetName), System.Text.Encoding.UTF8).ToArray(); }
        if (openZip != null)
        {
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + targetName);
            if (foundFile != null)
            { using var stream = foundFile.Open(); using var streamReader = new StreamReader(stream, System.Text.Encoding.UTF8); var lines = new List<string>(); string? line; while ((line = streamReader.ReadLine()) != null) { lines.Add(line); } return lines.ToArray(); }
        }
        return null;
    }
    // ======================================================================24-10-07
    public static string? TargetReadTxtString(string targetName)
    {
        // The folder branch uses File.ReadAllText's default encoding detection, while the zip
        // branch reads through a UTF-8 StreamReader.
        if (openDir != null) { return File.ReadAllText(Path.Combine(openDir, targetName)); }
        if (openZip != null)
        {
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + targetName);
            if (foundFile != null)
            { using var stream = foundFile.Open(); using var streamReader = new StreamReader(stream, System.Text.Encoding.UTF8); return streamReader.ReadToEnd(); }
        }
        return null;
    }
    // ======================================================================24-10-07
    public static Microsoft.Maui.Controls.Image? TargetReadImage(string name)
    {
        if (openDir != null) { return new Microsoft.Maui.Controls.Image { Source = Microsoft.Maui.Controls.ImageSource.FromFile(Path.Combine(openDir, name)) }; }
        if (openZip != null)
        {
            // Zip entry names use forward slashes, so Windows-style relative paths are converted
            // before matching.
            name = name.Replace('\\', '/');
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + name);
            if (foundFile == null) { return null; }
            using MemoryStream memoryStream = new MemoryStream();
            using Stream entryStream = foundFile.Open();
            // The entry is copied into memory so the entry stream can be disposed before the
            // method returns.
            entryStream.CopyTo(memoryStream);
            return new Microsoft.Maui.Controls.Image
            {
                Source = Microsoft.Maui.Controls.ImageSource.FromStream(() => new MemoryStream(memoryStream.ToArray())),
                HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
                VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand
            };
        }
        return null;
    }
    // ======================================================================24-11-23
    public static Microsoft.Maui.Controls.ImageSource? TargetReadImageSource(string name)
    {
        if (openDir != null) { return Microsoft.Maui.Controls.ImageSource.FromFile(Path.Combine(openDir, name)); }
        if (openZip != null)
        {
            name = name.Replace('\\', '/');
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + name);
            if (foundFile == null) { return null; }
            using MemoryStream memoryStream = new MemoryStream();
            using Stream entryStream = foundFile.Open();
            entryStream.CopyTo(memoryStream);
            // Each call of the factory builds a fresh stream over the copied bytes, so the source
            // can be read more than once.
            return Microsoft.Maui.Controls.ImageSource.FromStream(() => new MemoryStream(memoryStream.ToArray()));
        }
        return null;
    }
    // ======================================================================24-11-23
    public static Stream? TargetReadImageStream(string name)
    {
        // The caller owns the returned stream and must dispose it. In folder mode it is an open
        // file handle.
        if (openDir != null) { return File.OpenRead(Path.Combine(openDir, name)); }
        if (openZip != null)
        {
            name = name.Replace('\\', '/');
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + name);
            if (foundFile == null) { return null; }
            using MemoryStream memoryStream = new MemoryStream();
            using Stream entryStream = foundFile.Open();
            entryStream.CopyTo(memoryStream);
            return new MemoryStream(memoryStream.ToArray());
        }
        return null;
    }
    // ======================================================================24-10-07
    public static void TargetClose()
    {
        if (openDir != null)
        { /*Nothing to do*/ }
        // openDir is not cleared here. The next TargetOpen resets it.
        if (openZip != null)
        { openZip.Dispose(); openZip = null; }
        // Removes the whole temp folder, including any extracted video.
        if (dirTempUnZip != null && Directory.Exists(dirTempUnZip)) { Directory.Delete(dirTempUnZip, true); }
    }
    // ======================================================================24-11-04
    public static CommunityToolkit.Maui.Views.MediaSource? TargetReadVideo(string name)
    {
        if (openDir != null) { return CommunityToolkit.Maui.Views.MediaSource.FromFile(Path.Combine(openDir, name)); }
        if (openZip != null)
        {
            name = name.Replace('\\', '/');
            var foundFile = openZip.Entries.FirstOrDefault(item => item.FullName == zipFileName + "/" + name);
            if (foundFile == null) { return null; }
            // A zip video needs the dirTemp passed to TargetOpen, because the media source plays
            // from a file path.
            Directory.CreateDirectory(dirTempUnZip!);
            // The fixed name means each call replaces the previous video. For example,
            // "clips/a.mp4" is extracted to "VideoTemp.mp4".
            var fullName = Path.Combine(dirTempUnZip!, "VideoTemp" + Path.GetExtension(name));
            // ExtractToFile without overwrite throws if the file exists, so the old copy is
            // removed first.
            if (File.Exists(fullName)) { File.Delete(fullName); }
            foundFile.ExtractToFile(fullName);
            return CommunityToolkit.Maui.Views.MediaSource.FromFile(fullName);
        }
        return null;
    }
}
