/*
 * Plain data holders for a loaded task. A task owns an ordered list of picture/video blocks. Each
 * block carries rectangular text areas, combinable flag settings and a list of questions. An
 * answer keeps its text, optional speech text, whether it is correct, and an optional Border
 * reference.
 */
namespace AppThis.Task
{
    internal class ItemTask
    {
        public string name;
        public List<ItemPicVid> picsVids = new List<ItemPicVid>();
        public EnTaskPrms prms;

        public enum EnTaskPrms
        {
            None,
            Test
        }
    }

    internal class ItemPicVid
    {
        public string header;

        public string picture;
        public string video;
        public string text;
        public List<ItemArea> areas = new List<ItemArea>();

        public EnPicVidPrms prms;

        public int askAnsIndex;
        public List<ItemAskAns> askAns = new List<ItemAskAns>();

        /// <summary>
        /// Each value is a separate bit, so several PRMS tokens combine with |=; for example
        /// StopBeforeAsk plus NoShowResult gives 9.
        /// </summary>
        [Flags]
        public enum EnPicVidPrms
        {
            None = 0,
            StopBeforeAsk = 1,
            AskQuestionMark = 2,
            StopBeforeNext = 4,
            NoShowResult = 8,
            TestResult = 16
        }
    }

    internal class ItemArea
    {
        public Microsoft.Maui.Graphics.Rect rect;
        public string text;
    }

    internal class ItemAns
    {
        public string text;
        public string? speech;
        public bool correct;
        public Microsoft.Maui.Controls.Border? AnsBorder;
    }
}
