/*
 * Checks that SongWriter.Write replaces the file named by Settings.Default.FileSavePath with one
 * line ending in a space, ordered as the format flags pick. The constructor aims the shared
 * settings at a fresh temp file and seeds it, and Dispose deletes it.
 */
using System;
using System.IO;
using MusicBuddy.Other;
using MusicBuddy.Properties;
using Xunit;

namespace MusicBuddy.Tests
{
    /// <summary>
    /// Each write replaces the two lines left in the song file by an earlier run.
    /// </summary>
    public class SongWriterTests : IDisposable
    {
        private readonly string path = Path.GetTempFileName();

        public SongWriterTests()
        {
            Settings.Default.FileSavePath = path;
            // Two old lines, so a result of exactly one line shows that Write replaced the file
            // rather than appending to it.
            File.WriteAllLines(path, new[] { "Old Artist - Old Track ", "stray line" });
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void DefaultFormatPutsArtistFirst()
        {
            // Both flags are set because Settings.Default is static and keeps whatever an earlier
            // test set.
            Settings.Default.DefaultTextFormat = true;
            Settings.Default.AltTextFormat = false;
            SongWriter.Write("Artist", "Track");
            Assert.Equal(new[] { "Artist - Track " }, File.ReadAllLines(path));
        }

        [Fact]
        public void AltFormatPutsTrackFirst()
        {
            Settings.Default.DefaultTextFormat = false;
            Settings.Default.AltTextFormat = true;
            SongWriter.Write("Artist", "Track");
            Assert.Equal(new[] { "Track - Artist " }, File.ReadAllLines(path));
        }

        [Fact]
        public void TitleIsWrittenAsItIs()
        {
            SongWriter.Write("Song.mp3 title");
            Assert.Equal(new[] { "Song.mp3 title " }, File.ReadAllLines(path));
        }
    }
}
