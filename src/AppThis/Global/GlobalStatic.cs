/*
 * Sets dirAppDataBase to the external documents folder, creates the tasks and temp subfolders
 * there, then initializes task logging; run Init before using dirAppDataBase.
 */
using AppThis.Task;
using Android.OS;

namespace AppThis.Global;

internal class GlobalStatic
{
    public static string dirAppDataBase = string.Empty;

    public static void Init()
    {
        dirAppDataBase = FileSystem.Current.AppDataDirectory;
        dirAppDataBase = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryDocuments)?.AbsolutePath!;
        Directory.CreateDirectory(System.IO.Path.Combine(dirAppDataBase, GlobalConsts.subDirTasks));
        Directory.CreateDirectory(System.IO.Path.Combine(dirAppDataBase, GlobalConsts.subDirTemp));

        TaskLog.Init(); //Log init
    }
}
