/*
 * Polls every three seconds for a process named vlc that has a window title, and turns that title
 * into the current track. It keeps the text before the last dash and strips a trailing file
 * extension. Each poll with a parsed title raises OnTrackChange and rewrites the song file. A
 * title without such a dash raises a "Not playing anything!" track instead. When no process is
 * found, the failure goes to the main window and the XML log.
 */
using MusicBuddy.Other;
using MusicBuddy.Properties;
using PluginContract;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;

namespace MusicBuddy.Players.Desktop
{
    internal class VLC : IPlayer
    {
        private MainWindow mW;
        private System.Timers.Timer _timer;
        private Process[] processes;
        private event EventHandler<TrackInfo> _onTrackChange;
        /// <summary>
        /// Subscriptions change under a lock because the timer raises the event on a thread-pool
        /// thread.
        /// </summary>
        public event EventHandler<TrackInfo> OnTrackChange
        {
            add
            {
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
            // Stops any timer left from an earlier call, so only one timer keeps polling.
            this.Dispose();
            // Polls once right away instead of waiting for the first 3000 ms tick.
            this._timer_Elapsed(null, null);
            this._timer = new System.Timers.Timer(3000.0);
            this._timer.Elapsed += new ElapsedEventHandler(this._timer_Elapsed);
            this._timer.Enabled = true;
            // Queued through the image's dispatcher because the control belongs to the UI thread.
            this.mW.albumImage.Dispatcher.BeginInvoke(new Action(() => this.mW.albumImage.Source = Global.CreateBitmapSourceFromGdiBitmap(Resources.vlc)));
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.processes = Process.GetProcesses();
            // SingleOrDefault throws if more than one vlc process has a window title.
            Process process = this.processes.SingleOrDefault(p =>
           {
               if (!string.IsNullOrEmpty(p.MainWindowTitle))
                   return p.ProcessName.Contains("vlc");
               return false;
           });
            if (process != null)
            {
                string title = process.MainWindowTitle;
                int dashIndex = title.LastIndexOf("-", StringComparison.OrdinalIgnoreCase);
                // A dash at index 0, or no dash at all, counts as nothing playing. The last dash
                // is used, so "A - B - VLC media player" gives "A - B".
                if (dashIndex > 0)
                {
                    title = title.Substring(0, dashIndex).Trim();
                    int dotIndex = title.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                    if (dotIndex > 0)
                    {
                        string extension = title.Substring(dotIndex);
                        // Counting the dot, the extension must be 4 or 5 characters long with no
                        // space. So "song.mp3" becomes "song", but "Mr. Big" keeps its text
                        // because ". Big" has a space.
                        if (extension.Length >= 4 && extension.Length <= 5 && !extension.Contains(" "))
                            title = title.Substring(0, dotIndex).Trim();
                    }
                    TrackInfo trackInfo = new TrackInfo();
                    if (title != null)
                    {
                        trackInfo.Track = title;
                        trackInfo.Artist = "N/A";
                        trackInfo.Album = "N/A";
                    }
                    // The song file is written only while someone is subscribed. The delegate is
                    // copied to a local so the null check and the call see the same one.
                    EventHandler<TrackInfo> onTrackChange = this._onTrackChange;
                    if (onTrackChange != null)
                    {
                        onTrackChange(this, trackInfo);
                        SongWriter.Write(title);
                    }
                }
                else
                {
                    TrackInfo trackInfo = new TrackInfo();
                    if (title != null)
                    {
                        trackInfo.Track = "Not playing anything!";
                        trackInfo.Artist = "N/A";
                        trackInfo.Album = "N/A";
                    }
                    // This branch raises the event but leaves the song file unchanged.
                    this._onTrackChange?.Invoke(this, trackInfo);
                }
            }
            else
            {
                this.mW.UpdateLog("Something went wrong, please check the log!");
                // Each poll without VLC adds a log entry and raises the report count.
                Log.Report("VLC", "VLC seems not to be running!");
            }
        }

        public void Dispose()
        {
            if (this._timer == null)
                return;
            this._timer.Enabled = false;
            this._timer.Dispose();
            this._timer = null;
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
