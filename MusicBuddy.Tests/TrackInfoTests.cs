/*
 * Checks that TrackInfo.IsValid needs at least one of Artist, Track or Album to be non-empty, so
 * an image with empty text, or no fields at all, fails.
 */
using System.Drawing;
using PluginContract;
using Xunit;

namespace MusicBuddy.Tests
{
    public class TrackInfoTests
    {
        [Fact]
        public void IsValidNeedsOneTextField()
        {
            Assert.True(new TrackInfo { Artist = "Artist" }.IsValid());
            Assert.True(new TrackInfo { Track = "Track" }.IsValid());
            Assert.True(new TrackInfo { Album = "Album" }.IsValid());
            Assert.False(new TrackInfo().IsValid());
            Assert.False(new TrackInfo { Artist = "", Track = "", Album = "", AlbumImage = new Bitmap(1, 1) }.IsValid());
        }
    }
}
