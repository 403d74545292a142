/*
 * Exposes the program's settings as typed properties over ApplicationSettingsBase's keyed store.
 * Each getter casts the stored value and each setter stores it under the same key. Until a value
 * is set or saved, the getter returns the DefaultSettingValue text converted to the property's
 * type. All callers share the one Default instance, so a value set anywhere is seen everywhere in
 * the process.
 */
using System.Configuration;

namespace MusicBuddy.Properties
{
    /// <summary>
    /// The user's settings, kept by Save() in the user's own configuration file. UpdateUrl is the
    /// program's setting, read from MusicBuddy.exe.config.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that its indexer locks, which lets threads share
        /// Default.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool FirstBoot
        {
            // Each key must match its property's name, and a mismatch throws
            // SettingsPropertyNotFoundException.
            get => (bool)this["FirstBoot"];
            set => this["FirstBoot"] = value;
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool DefaultTextFormat
        {
            get => (bool)this["DefaultTextFormat"];
            set => this["DefaultTextFormat"] = value;
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AltTextFormat
        {
            get => (bool)this["AltTextFormat"];
            set => this["AltTextFormat"] = value;
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool DownloadSpotifyAlbumArt
        {
            get => (bool)this["DownloadSpotifyAlbumArt"];
            set => this["DownloadSpotifyAlbumArt"] = value;
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UseCustomSavePath
        {
            get => (bool)this["UseCustomSavePath"];
            set => this["UseCustomSavePath"] = value;
        }

        /// <summary>
        /// Defaults to Global.DefaultSongFileName.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("currentsong.txt")]
        public string FileSavePath
        {
            get => (string)this["FileSavePath"];
            set => this["FileSavePath"] = value;
        }

        /// <summary>
        /// Application-scoped, so the value is read-only at run time.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("https://updates.example/updates/musicbuddyupdate.xml")]
        public string UpdateUrl => (string)this["UpdateUrl"];
    }
}
