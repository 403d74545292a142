using MusicBuddy;
using MusicBuddy.Players;
using System;

namespace MusicBuddy.Players
{
  /// <summary>
  /// Each desktop player. Initialize starts its polling timer, and Dispose stops it.
  /// </summary>
  public interface IPlayer : IDisposable
  {
    PlayerInfo GetInfo();

    void Initialize(MainWindow mw);

    event EventHandler<TrackInfo> OnTrackChange;
  }
}
