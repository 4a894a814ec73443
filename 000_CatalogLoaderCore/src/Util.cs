/*
 * Small shared helpers: writing text to a file as UTF-8, finding the per-user data folder, and a
 * time suffix for file names.
 */
using System;
using System.IO;
using System.Text;

namespace CatalogLoaderCommon
{
    public static class Util
    {
        public static void WriteToFile(string file, string text)
        {
            File.WriteAllText(file, text, Encoding.UTF8);
        }
    }

    public static class UtilSmall
    {
        /// <summary>
        /// The folder where the programs keep their catalogs and temporary files; made when missing.
        /// </summary>
        public static string ApplicationDataDirectory
        {
            get
            {
                // Every read calls CreateDirectory, which does nothing when the folder already
                // exists.
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CatalogLoader");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string TimeLabelGet()
        {
            // Local time, as an underscore, the date in yyyyMMdd form, another underscore and the
            // time in HHmmss form.
            return DateTime.Now.ToString("_yyyyMMdd_HHmmss");
        }
    }
}
