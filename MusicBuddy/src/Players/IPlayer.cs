/*
 * Contract for player sources: plugin info, start-up with the main window, a track-change event,
 * and disposal.
 */
using PluginContract;
using System;

namespace MusicBuddy.Players
{
  public interface IPlayer : IDisposable
  {
    PluginInfo GetInfo();

    void Initialize(MainWindow mw);

    event EventHandler<TrackInfo> OnTrackChange;
  }
}
