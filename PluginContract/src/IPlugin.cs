/*
 * Plugins expose metadata, need Initialize, and raise TrackInfo events on track changes.
 */
using System;

namespace PluginContract
{
  public interface IPlugin : IDisposable
  {
    PluginInfo GetInfo { get; }
    void Initialize();
    event EventHandler<TrackInfo> OnTrackChange;
  }
}
