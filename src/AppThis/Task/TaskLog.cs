/*
 * Init creates the log folder under the app data base directory, and CreateDirectory does nothing
 * if the folder already exists.
 */
namespace AppThis.Task
{
    internal class TaskLog
    {
        public static void Init()
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Global.GlobalStatic.dirAppDataBase, Global.GlobalConsts.subDirLog));
        }

        public static void ToLog()
        {
        }
    }
}
