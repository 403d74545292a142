using MusicBuddy.Other;
using MusicBuddy.Properties;
using PluginContract;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Media;

namespace MusicBuddy.Players.Desktop
{
    /// <summary>
    /// Polls VLC's main window title every 3 seconds and reports it as the track. Artist and album
    /// are always "N/A".
    /// </summary>
    internal class VLC : IPlayer
    {
        private MainWindow mW;
        private System.Timers.Timer _timer;
        private Process[] pL;
        private event EventHandler<TrackInfo> _onTrackChange;
        public event EventHandler<TrackInfo> OnTrackChange
        {
            add
            {
                // Handlers may be added or removed on other threads while the timer thread reads
                // the delegate, so every change goes through one lock.
                lock (this._objectLock)
                    this._onTrackChange += value;
            }
            remove
            {
                lock (this._objectLock)
                    this._onTrackChange -= value;
            }
        }

        public void Initialize(MainWindow mainWindow)
        {
            this.mW = mainWindow;
            this.mW.UpdateLog("Running VLC");
            // Stops any timer left from an earlier Initialize so two never poll at once.
            this.Dispose();
            // Polls once right away so the display fills before the first 3-second tick.
            this._timer_Elapsed((object)null, (ElapsedEventArgs)null);
            this._timer = new System.Timers.Timer(3000.0);
            this._timer.Elapsed += new ElapsedEventHandler(this._timer_Elapsed);
            this._timer.Enabled = true;
            // albumImage belongs to the UI thread, so it is set through its dispatcher.
            this.mW.albumImage.Dispatcher.BeginInvoke((Delegate)new Action(() => this.mW.albumImage.Source = (ImageSource)Global.CreateBitmapSourceFromGdiBitmap(Resources.vlc)), Array.Empty<object>());
        }

        /// <summary>
        /// Timer ticks run on a thread-pool thread. The event fires on every tick, even when the
        /// title has not changed.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.pL = Process.GetProcesses();
            // SingleOrDefault throws if more than one process with a window title has "vlc" in its
            // name.
            Process process = ((IEnumerable<Process>)this.pL).SingleOrDefault<Process>((Func<Process, bool>)(p =>
           {
               if (!string.IsNullOrEmpty(p.MainWindowTitle))
                   return p.ProcessName.Contains("vlc");
               return false;
           }));
            if (process != null)
            {
                string input = process.MainWindowTitle;
                // Example: "Song.mp3 - VLC media player" is cut at the last dash to "Song.mp3",
                // and the extension check then leaves "Song". A title with no dash, or with a dash
                // first, counts as not playing.
                int num = input.LastIndexOf("-", StringComparison.OrdinalIgnoreCase);
                if (num > 0)
                {
                    input = input.Substring(0, num).Trim();
                    int length = input.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                    if (length > 0)
                    {
                        string str = input.Substring(length);
                        // A dot segment of 4 or 5 characters with no spaces, such as ".mp3" or
                        // ".flac", is treated as a file extension.
                        if (str.Length >= 4 && str.Length <= 5 && !str.Contains(" "))
                            input = input.Substring(0, length).Trim();
                    }
                    TrackInfo trackInfo = new TrackInfo();
                    if (input != null)
                    {
                        trackInfo.Track = input;
                        trackInfo.Artist = "N/A";
                        trackInfo.Album = "N/A";
                    }
                    // The song file is written only while someone is subscribed. The delegate is
                    // copied to a local so the null check and the call see the same one.
                    EventHandler<TrackInfo> onTrackChange = this._onTrackChange;
                    if (onTrackChange != null)
                    {
                        onTrackChange((object)this, trackInfo);
                        SongWriter.Write(input);
                    }
                }
                else
                {
                    TrackInfo trackInfo = new TrackInfo();
                    if (input != null)
                    {
                        trackInfo.Track = "Not playing anything!";
                        trackInfo.Artist = "N/A";
                        trackInfo.Album = "N/A";
                    }
                    this._onTrackChange?.Invoke((object)this, trackInfo);
                }
            }
            else
            {
                this.mW.UpdateLog("Something went wrong, please check the log!");
                Log.Report("VLC", "VLC seems not to be running!");
            }
        }

        public void Dispose()
        {
            if (this._timer == null)
                return;
            this._timer.Enabled = false;
            this._timer.Dispose();
            this._timer = (System.Timers.Timer)null;
        }

        public PluginInfo GetInfo() => new PluginInfo()
        {
            Name = "VLC",
            Type = Global.CreateBitmapSourceFromGdiBitmap(Resources.windows),
            Id = new Guid("{2A613B69-01C2-4848-BA63-E4D198ECA46C}")
        };

        private object _objectLock = new object();
    }
}
