// Stand-in for iTunes' COM interop, a host program that can't be had here: only the members that
// MusicBuddy reads. The object behind them is the one iTunes registers on Windows.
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
