using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace XUtils.Others
{
    /// <summary>
    /// Stažení dat z webu.
    /// </summary>
    class DataFromWeb
    {
        /// <summary>
        /// Stáhne jeden soubor z webu do cílového adresáře.
        /// </summary>
        /// <param name="webLink">web address (directory)</param>
        /// <param name="webFileName">file name on the web</param>
        /// <param name="targetDir">target directory</param>
        /// <param name="targetFileName">target file name</param>
        /// <returns>true if downloaded</returns>
        public static bool DownLoadFileFromWWW(string webLink, string webFileName, string targetDir, string targetFileName)
        {
            try
            {
                using (var client = new WebClient())
                {
                    // Path.Combine joins the web address with the platform separator, and a rooted
                    // webFileName replaces webLink entirely. An existing target file is
                    // overwritten.
                    client.DownloadFile(Path.Combine(webLink, webFileName), Path.Combine(targetDir, targetFileName));
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure, whether network, bad address or missing target directory, gives
                // false with no detail.
                return false;
            }
        }

        /// <summary>
        /// Stáhne zip z webu a rozbalí ho do cílového adresáře.
        /// </summary>
        /// <param name="zipFileName">zip file name</param>
        /// <param name="webLinkFile">web address (directory)</param>
        /// <param name="dirDownload">download directory</param>
        /// <param name="dirTarget">extract directory</param>
        /// <param name="deleteZipFile">delete the zip file after extraction</param>
        /// <returns>true if downloaded and extracted</returns>
        public static bool DownloadZipFromWebAndExtract(string zipFileName, string webLinkFile, string dirDownload, string dirTarget, bool deleteZipFile = true)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFile(webLinkFile + "/" + zipFileName, Path.Combine(dirDownload, zipFileName));
                }
                // This overload creates dirTarget if needed and overwrites files already extracted
                // there, so a package can be downloaded again.
                ZipFile.ExtractToDirectory(Path.Combine(dirDownload, zipFileName), dirTarget, true);
                if (deleteZipFile)
                {
                    // The zip is deleted only after a successful extraction; an earlier failure
                    // leaves it in dirDownload.
                    File.Delete(Path.Combine(dirDownload, zipFileName));
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
