/*
 * Reads the current track from the iTunes COM application every three seconds and passes its
 * artist, name and album on through OnTrackChange. Initialize creates the COM object, stores it in
 * a static field that all instances share, polls once and then starts the timer. Each poll with a
 * subscriber raises the event and rewrites the song file as artist and track, even when the track
 * has not changed.
 */
using iTunesLib;
using MusicBuddy.Other;
using MusicBuddy.Properties;
using PluginContract;
using System;
using System.Runtime.InteropServices;
using System.Timers;

namespace MusicBuddy.Players.Desktop
{
    internal class iTunes : IPlayer
    {
        private object _objectLock = new object();
        private System.Timers.Timer _timer;
        /// <summary>
        /// Static, so a later Initialize on any instance replaces the object that every instance
        /// reads.
        /// </summary>
        private static iTunesApp iTunesApplication;
        private MainWindow mW;

        public void Dispose()
        {
            if (this._timer == null)
                return;
            this._timer.Enabled = false;
            this._timer.Dispose();
            this._timer = null;
        }

        private event EventHandler<TrackInfo> _onTrackChange;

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

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                IITTrack currentTrack = iTunes.iTunesApplication.CurrentTrack;
                TrackInfo trackInfo = new TrackInfo();
                // Fields whose COM values are null keep TrackInfo's defaults.
                if (currentTrack.Artist != null)
                    trackInfo.Artist = currentTrack.Artist;
                if (currentTrack.Name != null)
                    trackInfo.Track = currentTrack.Name;
                if (currentTrack.Album != null)
                    trackInfo.Album = currentTrack.Album;
                // Without subscribers, neither the event nor the song file is written. The delegate
                // is copied to a local so the null check and the call see the same one.
                EventHandler<TrackInfo> onTrackChange = this._onTrackChange;
                if (onTrackChange == null)
                    return;
                onTrackChange(this, trackInfo);
                // The file gets the raw COM values, not the TrackInfo fields.
                SongWriter.Write(currentTrack.Artist, currentTrack.Name);
            }
            catch (NullReferenceException ex)
            {
                // Only NullReferenceException is handled here; if CurrentTrack is null, the first
                // property read lands in this handler and is logged.
                Console.WriteLine("iTunes error: " + ex.Message);
                this.mW.UpdateLog("Something went wrong, please check the log!");
                Log.Report("iTunes", ex.Message);
            }
        }

        public PluginInfo GetInfo() => new PluginInfo()
        {
            Name = "iTunes",
            Type = Global.CreateBitmapSourceFromGdiBitmap(Resources.windows),
            Id = new Guid("{9EE6257B-9704-4F5A-8905-7A060DC4A4EB}")
        };

        public void Initialize(MainWindow mainWindow)
        {
            this.mW = mainWindow;
            this.mW.UpdateLog("Running iTunes");
            this.Dispose();
            // This must run before the first poll, because the poll reads this field.
            iTunes.iTunesApplication = (iTunesApp)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("DC0C2640-1415-4644-875C-6F4D769839BA")));
            this._timer_Elapsed(null, null);
            this._timer = new System.Timers.Timer(3000.0);
            this._timer.Elapsed += new ElapsedEventHandler(this._timer_Elapsed);
            this._timer.Enabled = true;
            // Queued through the image's dispatcher because the control belongs to the UI thread.
            this.mW.albumImage.Dispatcher.BeginInvoke(new Action(() => this.mW.albumImage.Source = Global.CreateBitmapSourceFromGdiBitmap(Resources.itunes)));
        }
    }
}
