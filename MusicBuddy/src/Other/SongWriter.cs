/*
 * Overwrites the file at the configured save path with the current song as a single line that ends
 * in a space.
 */
using MusicBuddy.Properties;
using System.IO;

namespace MusicBuddy.Other
{
    public static class SongWriter
    {
        public static void Write(string artist, string track)
        {
            // The file is emptied first and then appended to, so only the new line is left in it.
            File.WriteAllText(Settings.Default.FileSavePath, string.Empty);
            StreamWriter streamWriter = File.AppendText(Settings.Default.FileSavePath);
            // When DefaultTextFormat is true the line reads "Artist - Track ", and when it is
            // false it reads "Track - Artist ".
            if (Settings.Default.DefaultTextFormat)
                streamWriter.WriteLine(artist + " - " + track + " ");
            else
                streamWriter.WriteLine(track + " - " + artist + " ");
            streamWriter.Dispose();
        }

        /// <summary>
        /// Handles the file the same way, but writes the title alone.
        /// </summary>
        public static void Write(string title)
        {
            File.WriteAllText(Settings.Default.FileSavePath, string.Empty);
            StreamWriter streamWriter = File.AppendText(Settings.Default.FileSavePath);
            streamWriter.WriteLine(title + " ");
            streamWriter.Dispose();
        }
    }
}
