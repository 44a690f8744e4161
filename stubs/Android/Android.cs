// Stand-in for the Android calls that GlobalStatic makes (Android.App.Application.Context and its
// external files folder). The phone's storage is a device folder that the start (stubs/Host) chooses:
// Context.DeviceFolder.
namespace Android.App
{
    public static class Application
    {
        public static Android.Content.Context Context { get; } = new();
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string PackageName = "com.vzorsoft.picvidaskans";

        public static string DeviceFolder { get; set; } = System.IO.Path.GetTempPath();

        /// <summary>DEVICE_FOLDER/Android/data/PACKAGE/files/TYPE, made when missing.</summary>
        public Java.IO.File? GetExternalFilesDir(string? type)
        {
            var dir = System.IO.Path.Combine(DeviceFolder, "Android", "data", PackageName, "files", type ?? string.Empty);
            System.IO.Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryDocuments = "Documents";
    }
}

namespace Java.IO
{
    public class File(string path)
    {
        public string AbsolutePath { get; } = System.IO.Path.GetFullPath(path);
    }
}
