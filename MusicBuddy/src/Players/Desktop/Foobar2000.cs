/*
 * Polls every three seconds for a process named foobar2000 that has a window title, and takes the
 * part of that title before "[foobar2000" as the track. Each poll that finds the process raises
 * OnTrackChange with that text, sets artist and album to N/A, and rewrites the song file, even
 * when the track has not changed. When no process is found, each poll sends an error to the main
 * window and the XML log.
 */
using MusicBuddy.Other;
using MusicBuddy.Properties;
using PluginContract;
using System;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows.Controls;

namespace MusicBuddy.Players.Desktop
{
    internal class Foobar2000 : IPlayer
    {
        private MainWindow mW;
        private System.Timers.Timer _timer;
        private Process[] processes;
        /// <summary>
        /// Kept between polls, so a title without the marker reuses the last parsed text; it starts
        /// empty.
        /// </summary>
        private string title = "";
        private object _objectLock = new object();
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

        public PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = "Foobar2000",
                Type = Global.CreateBitmapSourceFromGdiBitmap(Resources.windows),
                Id = new Guid("{F254A023-C0F0-488E-B709-3681324C45FF}")
            };
        }

        public void Initialize(MainWindow mainWindow)
        {
            this.mW = mainWindow;
            this.mW.UpdateLog("Running Foobar2000");
            // Stops any timer left from an earlier call, so only one timer keeps polling.
            this.Dispose();
            // Polls once right away instead of waiting for the first 3000 ms tick.
            _timer_Elapsed(null, null);
            this._timer = new System.Timers.Timer(3000.0);
            this._timer.Elapsed += new ElapsedEventHandler(this._timer_Elapsed);
            this._timer.Enabled = true;
            // Queued through the image's dispatcher because the control belongs to the UI thread.
            this.mW.albumImage.Dispatcher.BeginInvoke(new Action(() => this.mW.albumImage.Source = Global.CreateBitmapSourceFromGdiBitmap(Resources.foobar)));
        }

        public void Dispose()
        {
            if (this._timer == null)
                return;
            this._timer.Enabled = false;
            this._timer.Dispose();
            this._timer = null;
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.processes = Process.GetProcesses();
            // SingleOrDefault throws if more than one process with a window title matches.
            Process process = this.processes.SingleOrDefault(p => !string.IsNullOrEmpty(p.MainWindowTitle) && p.ProcessName.Contains("foobar2000"));
            if (process != null)
            {
                string mainWindowTitle = process.MainWindowTitle;
                if (mainWindowTitle.Contains("foobar2000"))
                {
                    // For example, "My Song [foobar2000]" gives "My Song ", with the trailing
                    // space kept.
                    int index = mainWindowTitle.LastIndexOf("[foobar2000");
                    if (index >= 0)
                        this.title = mainWindowTitle.Substring(0, index);
                }
                TrackInfo trackInfo = new TrackInfo();
                if (this.title != null)
                {
                    trackInfo.Track = this.title;
                    trackInfo.Artist = "N/A";
                    trackInfo.Album = "N/A";
                }
                // The song file is written only while someone is subscribed. The delegate is
                // copied to a local so the null check and the call see the same one.
                EventHandler<TrackInfo> onTrackChange = this._onTrackChange;
                if (onTrackChange != null)
                {
                    onTrackChange(this, trackInfo);
                    SongWriter.Write(this.title);
                }
            }
            else
            {
                Console.WriteLine("Foobar2000 is not running");
                this.mW.UpdateLog("Something went wrong, please check the log!");
                Log.Report("Foobar2000", "Foobar2000 seems not to be running!");
            }
        }
    }
}
