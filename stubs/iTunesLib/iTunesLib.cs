// Stand-in for iTunes' COM interop, a host program that can't be had here: only the members that
// MusicBuddy reads. To reach a real iTunes on Windows, reference the interop of its own type
// library in its place.
namespace iTunesLib
{
    public interface iTunesApp
    {
        IITTrack CurrentTrack { get; }
    }

    public interface IITTrack
    {
        string Artist { get; }

        string Name { get; }

        string Album { get; }
    }
}
