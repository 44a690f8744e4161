using Microsoft.Maui.Media;

namespace XUtils.Others
{
    /// <summary>
    /// Hlasový výstup aplikace přes TextToSpeech.Default v jazyce, který zvolí Init.
    /// </summary>
    internal static class TextToSpeech
    {
        public enum EnLangType
        {
            CZ,
            EN,
        }

        private static Locale? locale;
        private static CancellationTokenSource? speaking;

        /// <summary>
        /// Chooses the speech locale of the language (cs or en); without one the default voice speaks.
        /// </summary>
        public static async Task Init(EnLangType lang)
        {
            string language = lang == EnLangType.CZ ? "cs" : "en";
            locale = (await Microsoft.Maui.Media.TextToSpeech.Default.GetLocalesAsync()).FirstOrDefault(item => item.Language == language);
        }

        /// <summary>
        /// The task ends when the speaking ends, or when Stop cancels it.
        /// </summary>
        public static async Task Speech(string text)
        {
            speaking = new CancellationTokenSource();
            try
            {
                await Microsoft.Maui.Media.TextToSpeech.Default.SpeakAsync(text, new SpeechOptions { Locale = locale }, speaking.Token);
            }
            catch (OperationCanceledException)
            {
            }
        }

        public static void Stop()
        {
            speaking?.Cancel();
        }
    }
}
