/*
 * Polls every three seconds for a process named winamp that has a window title, and asks WinampLib
 * for the current song title. OnTrackChange is raised and the song file rewritten only when that
 * title differs from the stored one. The stored title starts as N/A. When no process is found,
 * each poll logs an error to the main window and the XML log.
 */
using MusicBuddy.Other;
using MusicBuddy.Properties;
using PluginContract;
using System;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using WinampFrontEndLib;

namespace MusicBuddy.Players.Desktop
{
    internal class Winamp : IPlayer
    {
        private object _objectLock = new object();
        private MainWindow mW;
        private Process[] processes;
        private System.Timers.Timer _timer;
        private string WinampCurrentTitle = "";
        /// <summary>
        /// The last title seen, which each poll compares against by substring.
        /// </summary>
        private string OldTitle = "N/A";
        private event EventHandler<TrackInfo> _onTrackChange;

        public PluginInfo GetInfo()
        {
            return new PluginInfo()
            {
                Name = "Winamp",
                Type = Global.CreateBitmapSourceFromGdiBitmap(Resources.windows),
                Id = new Guid("{BCD129A4-84E1-486B-AC52-404848427B48}")
            };
        }

        public void Initialize(MainWindow mainWindow)
        {
            this.mW = mainWindow;
            this.mW.UpdateLog("Running Winamp");
            // Stops any timer left from an earlier call, so only one timer keeps polling.
            this.Dispose();
            // Polls once right away instead of waiting for the first 3000 ms tick.
            _timer_Elapsed(null, null);
            this._timer = new System.Timers.Timer(3000.0);
            this._timer.Elapsed += new ElapsedEventHandler(this._timer_Elapsed);
            this._timer.Enabled = true;
            // Queued through the image's dispatcher because the control belongs to the UI thread.
            this.mW.albumImage.Dispatcher.BeginInvoke(new Action(() => this.mW.albumImage.Source = Global.CreateBitmapSourceFromGdiBitmap(Resources.winamp)));
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.processes = Process.GetProcesses();
            // SingleOrDefault throws if more than one winamp process has a window title.
            Process process = this.processes.SingleOrDefault(p => !string.IsNullOrEmpty(p.MainWindowTitle) && p.ProcessName.Contains("winamp"));
            if (process != null)
            {
                WinampCurrentTitle = WinampLib.GetCurrentSongTitle();
                // The same-song test is a substring check: if the current title contains the
                // stored one, as "Song (Live)" contains "Song", nothing is raised.
                if (!WinampCurrentTitle.Contains(OldTitle))
                {
                    Console.WriteLine("New song!");
                    OldTitle = WinampCurrentTitle;
                    TrackInfo trackInfo = new TrackInfo();
                    if (OldTitle != null)
                    {
                        trackInfo.Track = OldTitle;
                        trackInfo.Artist = "N/A";
                        trackInfo.Album = "N/A";
                    }
                    // With no subscriber the change is still stored in OldTitle, so it is not
                    // raised again later. The delegate is copied to a local so the null check and
                    // the call see the same one.
                    EventHandler<TrackInfo> onTrackChange = this._onTrackChange;
                    if (onTrackChange != null)
                    {
                        onTrackChange(this, trackInfo);
                        SongWriter.Write(OldTitle);
                    }
                }
                else
                {
                    Console.WriteLine("Old song still playing!");
                }
            }
            else
            {
                Console.WriteLine("Winamp is not running");
                this.mW.UpdateLog("Something went wrong, please check the log!");
                Log.Report("Winamp", "Winamp seems not to be running!");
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
    }
}
