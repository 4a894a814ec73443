using System;
using System.Diagnostics;
using CatalogLoaderCommon;

namespace CatalogLoader
{
    public static class ProjectHelperCommon
    {
        /// <summary>
        /// Opens the folder the importers write their catalogs to in the desktop's file browser.
        /// </summary>
        public static void ExportFolderUIOpen()
        {
            string browser = Environment.OSVersion.Platform == PlatformID.Unix ? "xdg-open" : "explorer.exe";
            Process.Start(new ProcessStartInfo(browser, "\"" + UtilSmall.ApplicationDataDirectory + "\"") { UseShellExecute = false });
        }
    }
}
