/*
 * Loads a task from a target opened through UtilsFilesData and keeps it in static state for the
 * rest of the app. LoadData reads the target's TaskMain.txt line by line and turns each keyed line
 * into part of an ItemTask tree. NAME starts the task, HEADER starts a picture/video block, ASK
 * starts a question and ANS adds an answer to it. Later lines attach to the most recently started
 * object, so the file order must follow that nesting. GetPicture and GetVideo read media from the
 * same target.
 */
using System.Text.RegularExpressions;

using Microsoft.Maui.Controls;

using Utils;

namespace AppThis.Task
{
    internal class TaskMain
    {
        /// <summary>
        /// Result of the last load, shared by all callers; it is replaced only when a NAME line is
        /// read, and left as it was if the target fails to open.
        /// </summary>
        public static ItemTask? task;
        public static int step;

        // Прочитать такстовок файл с данными задачи
        public static void LoadData(string targetName)
        {
            // Any target left open by an earlier load is closed before the new one under the tasks
            // folder is opened.
            UtilsFilesData.TargetClose();
            if (!UtilsFilesData.TargetOpen(Path.Combine(Global.GlobalStatic.dirAppDataBase, Global.GlobalConsts.subDirTasks), targetName, Path.Combine(Global.GlobalStatic.dirAppDataBase, Global.GlobalConsts.subDirTemp)))
                return;

            // Reset only after the target opened, so a failed load keeps the old step.
            step = 0;
            string[] taskData = UtilsFilesData.TargetReadTxtLines("TaskMain.txt");
            string? key = null;
            string? val = null;
            ItemPicVid? itemPicVid = null;
            ItemAskAns? askAns = null;

            foreach (string taskDatum in taskData)
            {
                // Lines starting with ! are comments and, like empty lines, are skipped.
                if (taskDatum.StartsWith("!") || string.IsNullOrEmpty(taskDatum))
                    continue;
                (key, val) = Utils.UtilsFiles01.GetHashKeySpaceValue(taskDatum);

                // Keys are tested in separate ifs, but each line has one key, so at most one
                // branch runs. NAME is expected first, since TYPE and HEADER write into task.
                if (key == "NAME") //                               Задача
                {
                    task = new() { name = val };
                }
                if (key == "TYPE")
                {
                    // Tokens are compared case-sensitively here, unlike PRMS; only TEST sets a
                    // flag and other tokens are ignored.
                    foreach (string subVal in val.Split(' '))
                    {
                        if (subVal == "TEST")
                            task.prms |= ItemTask.EnTaskPrms.Test;
                    }
                }
                if (key == "HEADER") //                             Картинка + аудио/видео + текст
                {
                    itemPicVid = new() { header = val };
                    // Clearing the current question keeps ANS lines of this block from being added
                    // to a question of the previous block.
                    askAns = null;
                    task.picsVids.Add(itemPicVid);
                }
                if (key == "PICTURE")
                {
                    itemPicVid.picture = val;
                }
                if (key == "VIDEO")
                {
                    itemPicVid.video = val;
                }
                if (key == "TEXT")
                {
                    itemPicVid.text = val;
                }
                if (key == "AREA") //                                     AREA X1,Y1,X2,Y2 TEXT
                {
                    Match match = Utils.UtilsFiles01.regexRectAndText.Match(val);
                    // A value that does not match the pattern adds no area and raises no error.
                    if (match.Success)
                    {
                        string val1 = match.Groups["val1"].Value;
                        string val2 = match.Groups["val2"].Value;
                        string val3 = match.Groups["val3"].Value;
                        string val4 = match.Groups["val4"].Value;
                        string valStr = match.Groups["valStr"].Value;
                        var item = new ItemArea() { text = valStr };
                        // Groups val1 to val4 become left, top, right and bottom in that order;
                        // int.Parse throws if a captured group is not an integer.
                        item.rect.Left = int.Parse(val1);
                        item.rect.Top = int.Parse(val2);
                        item.rect.Right = int.Parse(val3);
                        item.rect.Bottom = int.Parse(val4);
                        itemPicVid.areas.Add(item);
                    }
                }
                if (key == "PRMS")
                {
                    foreach (string subVal in val.Split(' '))
                    {
                        // Tokens are upper-cased, so matching is case-insensitive; unknown tokens
                        // are ignored and a repeated token leaves its flag set once.
                        switch (subVal.ToUpper())
                        {
                            case "NOSHOWRESULT":
                                itemPicVid.prms |= ItemPicVid.EnPicVidPrms.NoShowResult;
                                break;
                            case "STOPBEFOREASK":
                                itemPicVid.prms |= ItemPicVid.EnPicVidPrms.StopBeforeAsk;
                                break;
                            case "ASKQUESTIONMARK":
                                itemPicVid.prms |= ItemPicVid.EnPicVidPrms.AskQuestionMark;
                                break;
                            case "STOPBEFORENEXT":
                                itemPicVid.prms |= ItemPicVid.EnPicVidPrms.StopBeforeNext;
                                break;
                            case "TESTRESULT":
                                itemPicVid.prms |= ItemPicVid.EnPicVidPrms.TestResult;
                                break;
                        }
                    }
                }
                if (key == "ASK")
                {
                    // Following ANS lines attach to this question until the next ASK, or until a
                    // HEADER clears it.
                    askAns = new() { ask = val };
                    itemPicVid.askAns.Add(askAns);
                }
                if (key == "ANS")
                {
                    // The first part is the answer. The second part, if present, is its speech
                    // text, and any further parts are ignored. A leading * marks the answer
                    // correct, and Trim strips stars from both ends. So *Paris;Paris is right
                    // gives correct true, text Paris and speech Paris is right, while Rome gives
                    // correct false and speech null.
                    string[] anss = val.Split(';');
                    askAns.answers.Add(new ItemAns() { correct = anss[0].StartsWith("*"), text = anss[0].Trim('*'), speech = anss.Length == 1 ? null : anss[1] });
                }
            }
        }

        /// <summary>
        /// Reads the named image from the target that LoadData opened; GetVideo below does the same
        /// for video.
        /// </summary>
        public static Microsoft.Maui.Controls.ImageSource? GetPicture(string name) => Utils.UtilsFilesData.TargetReadImageSource(name);

        public static CommunityToolkit.Maui.Views.MediaSource? GetVideo(string name) => Utils.UtilsFilesData.TargetReadVideo(name);
    }
}
