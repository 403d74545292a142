// Stand-in for Winamp's front-end library, which no package registry here serves: it reads the song
// from the running Winamp's main window title.
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace WinampFrontEndLib
{
    public static class WinampLib
    {
        /// <summary>
        /// A title such as "12. Artist - Song - Winamp" gives "Artist - Song". Empty while no Winamp
        /// window is open.
        /// </summary>
        public static string GetCurrentSongTitle()
        {
            Process winamp = Process.GetProcesses().FirstOrDefault(p => !string.IsNullOrEmpty(p.MainWindowTitle) && p.ProcessName.Contains("winamp"));
            if (winamp == null)
                return "";
            string title = winamp.MainWindowTitle;
            int end = title.LastIndexOf(" - Winamp");
            if (end >= 0)
                title = title.Substring(0, end);
            return Regex.Replace(title, @"^\d+\.\s*", "");
        }
    }
}
