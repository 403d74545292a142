using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Xml;
using System.Xml.Serialization;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using DataGrid = System.Windows.Controls.DataGrid;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Image = System.Windows.Controls.Image;
using RadioButton = System.Windows.Controls.RadioButton;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using TextBox = System.Windows.Controls.TextBox;
using MusicBuddy.Other;
using MusicBuddy.Players;
using PluginContract;
using WinImage = System.Drawing.Image;
using Label = System.Windows.Controls.Label;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace MusicBuddy
{
	/// <inheritdoc cref="MetroWindow" />
	/// <summary>
	///     Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : MetroWindow
    {
        private Dictionary<Guid, IPlayer> _players;
        private IPlayer _currentPlayer;

		/// <summary>
		/// Tray icon that stays visible for the whole run, because minimizing hides the window and
		/// this is the only way back.
		/// </summary>
		System.Windows.Forms.NotifyIcon icon;

		/// <summary>
		///     The constructor for this class
		///		Sets up our xml and log files as well as the main notification area icon for the system tray
		/// </summary>
		public MainWindow()
        {
            InitializeComponent();
			icon = new System.Windows.Forms.NotifyIcon
			{
				Icon = Properties.Resources.logo,
				Visible = true
			};
			icon.DoubleClick += delegate (object sender, EventArgs args)
			{
				// Show comes before restoring the state because the window was hidden on minimize.
				// Setting Normal re-enters OnStateChanged, which does nothing when not minimized.
				this.Show();
				this.WindowState = WindowState.Normal;
			};

			// An empty song file is created on start if missing, so it exists before any track is
			// written. An existing file is left as is.
			if (!System.IO.File.Exists(Global.DefaultSongFileName))
			{
				using (StreamWriter txt = new StreamWriter(Global.DefaultSongFileName))
				{
				}
			}

			// The badge callback is set before Log.Create, so any badge update made while the log
			// is set up already has a handler.
			Log.SetBadgeValueFunc = UpdateLogBadge;
			Log.Create();

		}

		/// <summary>
		///     Handle minimalize events
		/// </summary>
		/// <param name="e"></param>
		protected override void OnStateChanged(EventArgs e)
		{
			// Minimizing hides the window from the taskbar. The 5-second balloon shows only while
			// Global.MinSizePopup is false, which is set right after, so it appears once per run
			// of that flag.
			if (WindowState == WindowState.Minimized )
			{
				Hide();
				if (!Global.MinSizePopup)
				{
					icon.ShowBalloonTip(5000, "MusicBuddy", "MusicBuddy is still running in the background.", System.Windows.Forms.ToolTipIcon.Info);
					Global.MinSizePopup = true;
				}
			}
			base.OnStateChanged(e);
		}

		/// <summary>
		///     When you navigate to a URL, this opens it in a new browser and doesn't stop our program
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			// Opens the link in the default browser, and marking it handled keeps the window from
			// navigating itself.
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			e.Handled = true;
		}

		/// <summary>
		///     The begining of our main program
		///		Loads the player plugins
		///		Checks for updates
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainUI_Loaded(object sender, RoutedEventArgs e)
        {

			// The flag is saved at once, so the welcome flyout opens only on the first start. A
			// settings reset sets it back to true.
			if (Properties.Settings.Default.FirstBoot)
			{
				WelcomeFlyout.IsOpen = !WelcomeFlyout.IsOpen;
				Properties.Settings.Default.FirstBoot = false;
				Properties.Settings.Default.Save();
			}

			_players = new Dictionary<Guid, IPlayer>();

            List<PluginInfo> items = new List<PluginInfo>();
            // Every non-interface type in a namespace starting with "MusicBuddy.Players" that
            // implements IPlayer is created through its parameterless constructor.
            foreach (var type in Assembly.GetExecutingAssembly().DefinedTypes.Where(p => !string.IsNullOrEmpty(p.Namespace) && p.Namespace.StartsWith("MusicBuddy.Players") && !p.IsInterface && p.ImplementedInterfaces.Contains(typeof(IPlayer))))
            {
                if (!(System.Activator.CreateInstance(type) is IPlayer player)) continue;
                var playerInfo = player.GetInfo();
                // Players with an empty name are skipped. For a repeated Id, the first type found
                // keeps the slot.
                if (string.IsNullOrEmpty(playerInfo.Name) || _players.ContainsKey(playerInfo.Id)) continue;
                items.Add(playerInfo);
                _players.Add(playerInfo.Id, player);
            }

            playerComboBox.ItemsSource = items.OrderBy(p => p.Name);

            UpdateLog($"Welcome to MusicBuddy");

			//Checks if there is an update and if so, sets flyout labels with versions and patchnotes
			Update.Check();
			// Patch notes are appended one per line after the version labels are filled in.
			if (Update.FoundUpdate)
			{
				CurrentVersionLabel.Content = $"Your version: {Update.OldVersion?.ToString()}";
				NewVersionLabel.Content = $"New version: {Update.UpdateVersion?.ToString()}";
				foreach(string note in Update.Patches)
				{
					PatchnotesTextBox.AppendText($"{note}\n");
				}
				updateFlyout.IsOpen = !updateFlyout.IsOpen;
			}

			var version = Assembly.GetExecutingAssembly().GetName().Version;
			AboutVersionLabel.Content = $"Version: {version}";
		}

        private void Player_OnTrackChange(object sender, TrackInfo e)
        {
            // Track changes can arrive from the thread that initialized the player, so labels are
            // only touched through the Dispatcher.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.IsValid())
				{
					string song = "";
					string artist = "";
					string album = "";

					// Missing fields show as empty text. A track that fails IsValid resets all
					// three labels to "N/A".
					if (!String.IsNullOrEmpty(e.Artist))
					{
						artist = e.Artist;
					}

					if (!String.IsNullOrEmpty(e.Track))
					{
						song = e.Track;
					}

					if (!String.IsNullOrEmpty(e.Album))
					{
						album = e.Album;
					}

					artistLabel.Content = artist;
					artistLabel.ToolTip = artist;
                    trackLabel.Content = song;
					trackLabel.ToolTip = song;
					albumLabel.Content = album;
					albumLabel.ToolTip = album;
				}
                else
                {
                    artistLabel.Content = "N/A";
					artistLabel.ToolTip = "N/A";
                    trackLabel.Content = "N/A";
					trackLabel.ToolTip = "N/A";
					albumLabel.Content = "N/A";
					albumLabel.ToolTip = "N/A";
				}
            }));
        }

		/// <summary>
		///     When the combo box settings is changed, this changes what service is being used to listen for music updates
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void PlayerComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores a cleared selection and any Id without a loaded player.
            if (!(playerComboBox.SelectedItem is PluginInfo)) return;
            var playerId = ((PluginInfo)playerComboBox.SelectedItem).Id;
            if (!_players.ContainsKey(playerId)) return;
			
			// The previous player is disposed before the new one takes over, so only one player is
			// active at a time.
			if (_currentPlayer != null)
			{
				_currentPlayer.Dispose();
                _currentPlayer = null;

			}

            _currentPlayer = _players[playerId];

            // The wait cursor stays until Initialize returns on the background thread. It is reset
            // through the Dispatcher because that thread cannot touch UI objects.
            Cursor = Cursors.Wait;

            Task.Run(() =>
            {
                // The handler is attached before Initialize, so a track reported during
                // initialization is not lost.
                _currentPlayer.OnTrackChange += Player_OnTrackChange;
                _currentPlayer.Initialize(this);
				Dispatcher.BeginInvoke(new Action(() =>
				{
					Cursor = Cursors.Arrow;
				}));
            });

		}

		/// <summary>
		///     Updates the log at the bottom with time and message
		/// </summary>
		/// <param name="log"></param>
        public void UpdateLog(string log)
        {
            // Can be called from any thread. Only the latest message is shown, prefixed with the
            // short local time, for example "14:05 | Welcome to MusicBuddy".
            Dispatcher.BeginInvoke(new Action(() =>
            {
				string mytime = DateTime.Now.ToShortTimeString() + " | ";
                logTextBlock.Text = mytime + log;
            }));
        }

		/// <summary>
		///     Updates the badge on the log button icon to indicate the number of user errors that needs to be addressed
		/// </summary>
		/// <param name="number"></param>
		public void UpdateLogBadge(int number)
        {
            // Can be called from any thread; the badge is set on the UI thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                logBadge.Badge = number;
            }));

        }

		/// <summary>
		///     On close of the main window, shutdown application
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainUI_Closed(object sender, EventArgs e)
        {
            //Executes shutdown of app, needed for Main UI without this, app shuts down, child windows dont
			// The tray icon is removed first, so none is left in the notification area.
			icon.Dispose();
			Application.Current.Shutdown(); 
        }

		/// <summary>
		///     Opens the about window
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void AboutFlyoutButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            aboutFlyout.IsOpen = !aboutFlyout.IsOpen;
        }

		/// <summary>
		///     Opens the log window
		///		Sets badge on the icon to false and opens the window
		///		Fills the log window data grid with our logged errors
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LogFlyoutButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// The report count and badge are cleared on every click, even when the click closes
			// the flyout.
			Log.ResetNumberOfReports(); 
			logBadge.Badge = null;		
			logFlyout.IsOpen = !logFlyout.IsOpen;

			XmlSerializer serializer = new XmlSerializer(typeof(MusicBuddyXml));
			MusicBuddyXml musicBuddyXml = null;
			using (XmlReader reader = XmlReader.Create(Log.fileName))
			{
				musicBuddyXml = serializer.Deserialize(reader) as MusicBuddyXml;
				reader.Close();
			}
					
			var dataSet = new DataSet();
			// DataSet.ReadXml infers one table per nested element level. Entries are read from the
			// third table, with columns in the order time, location, message. Any other table
			// count leaves the grid empty.
			dataSet.ReadXml(Log.fileName);

			DataTable table = new DataTable();
			table.Columns.Add("TIME", typeof(String));
			table.Columns.Add("LOCATION", typeof(String));
			table.Columns.Add("LOG", typeof(String));

			if (dataSet.Tables.Count == 3)
			{
				foreach (DataRow row in dataSet.Tables[2].Rows)
				{
					DateTime temptime = new DateTime();

					// Rows whose time does not parse are dropped. Parsed times are shown in
					// 24-hour form, for example 14:05:09.
					if (DateTime.TryParse(row[0].ToString(), out temptime))
					{
						table.Rows.Add(temptime.ToString("HH:mm:ss"), row[1], row[2]);
					}
				}
			}
			logDataGrid.ItemsSource = table.DefaultView;
		}

		/// <summary>
		///     Opens the Settings Window flyout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SettingsFlyoutButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			settingsFlyout.IsOpen = !settingsFlyout.IsOpen;
		}

		/// <summary>
		///     Sets up our radio buttons to the user settings on open of the flyout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SettingsFlyout_Loaded(object sender, RoutedEventArgs e)
		{
			// A format button is checked only when exactly one of the two flags is true. If both
			// or neither are set, no format button is checked.
			if (Properties.Settings.Default.DefaultTextFormat && !Properties.Settings.Default.AltTextFormat)
			{
				defaultformatradioButton.IsChecked = true;
			}
			if (Properties.Settings.Default.AltTextFormat && !Properties.Settings.Default.DefaultTextFormat)
			{
				altformatradioButton.IsChecked = true;
			}
			if(Properties.Settings.Default.DownloadSpotifyAlbumArt)
			{
				downloadspotifyartyesradioButton.IsChecked = true;
			}
			if (!Properties.Settings.Default.DownloadSpotifyAlbumArt)
			{
				downloadspotifyartnoradioButton.IsChecked = true;
			}
			// Each load without a custom path writes the default path back to the settings and
			// saves it.
			if(!Properties.Settings.Default.UseCustomSavePath)
			{
				defaultsavelocationradioButton.IsChecked = true;

				Properties.Settings.Default.FileSavePath = Global.DefaultSongFileName;
				Properties.Settings.Default.Save();

				savelocationTextBox.Text = "CLICK TO CHANGE SAVE LOCATION";
			}
			if(Properties.Settings.Default.UseCustomSavePath)
			{
				customsavelocationradioButton.IsChecked = true;
				string savePath = Properties.Settings.Default.FileSavePath;
				// FileSavePath holds folder plus file name. The file name is cut off for display,
				// so "D:\Obs\" + DefaultSongFileName shows as "D:\Obs\".
				if (!string.IsNullOrEmpty(savePath) && !string.IsNullOrEmpty(Global.DefaultSongFileName) && savePath.EndsWith(Global.DefaultSongFileName))
				{
					savePath = savePath.Substring(0, savePath.Length - Global.DefaultSongFileName.Length);
				}
				savelocationTextBox.Text = savePath;
			}
		}

		/// <summary>
		///		Gets our options set in the settings flyout when it closes
		///		Checks our radio buttons to values and sets our file formats and path
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SettingsFlyout_ClosingFinished(object sender, RoutedEventArgs e)
		{
			// Runs after the flyout has closed, so the settings reflect the radio buttons as left
			// by the user. Each group is saved on its own.
			if(defaultformatradioButton.IsChecked == true)
			{
				Properties.Settings.Default.DefaultTextFormat = true;
				Properties.Settings.Default.AltTextFormat = false;
				Properties.Settings.Default.Save();
			}
			if(altformatradioButton.IsChecked == true)
			{
				Properties.Settings.Default.AltTextFormat = true;
				Properties.Settings.Default.DefaultTextFormat = false;
				Properties.Settings.Default.Save();
			}
			if(downloadspotifyartyesradioButton.IsChecked == true)
			{
				Properties.Settings.Default.DownloadSpotifyAlbumArt = true;
				Properties.Settings.Default.Save();
			}
			if (downloadspotifyartnoradioButton.IsChecked == true)
			{
				Properties.Settings.Default.DownloadSpotifyAlbumArt = false;
				Properties.Settings.Default.Save();
			}
			if (defaultsavelocationradioButton.IsChecked == true)
			{
				Properties.Settings.Default.FileSavePath = Global.DefaultSongFileName;
				Properties.Settings.Default.UseCustomSavePath = false;
				Properties.Settings.Default.Save();
			}
			if (customsavelocationradioButton.IsChecked == true && savelocationTextBox.Text != "CLICK TO CHANGE SAVE LOCATION")
			{
				// The textbox text ends with a backslash (added when a folder is picked), so
				// appending the file name gives a full path. Until a folder is picked, the saved
				// path stays as it was.
				Properties.Settings.Default.FileSavePath = savelocationTextBox.Text + Global.DefaultSongFileName;
				Properties.Settings.Default.UseCustomSavePath = true;
				Properties.Settings.Default.Save();
			}

		}

		/// <summary>
		///     Opens the help PopUp
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HelpFlyoutButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			helpFlyout.IsOpen = !helpFlyout.IsOpen;
		}

		/// <summary>
		///     Triggered when user clicks the reset settings button
		///		Calls a warning box asking if that is what the user really wants to do
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ResetSettingsButton_Click(object sender, RoutedEventArgs e)
		{
			SendResetWarningNotification();
		}

		/// <summary>
		///     Asks the user to confirm the reset
		///		On confirmation resets the settings and the radio buttons to their defaults
		/// </summary>
		private async void SendResetWarningNotification()
		{
			// Settings change only on Affirmative. UseCustomSavePath is not touched here; it is
			// cleared when the flyout closes with the default-location button checked.
			MessageDialogResult result = await DialogManager.ShowMessageAsync(this, "Warning!", "Do you really want to reset all the settings?", MessageDialogStyle.AffirmativeAndNegative);

			if (result == MessageDialogResult.Affirmative)
			{
				Properties.Settings.Default.FirstBoot = true;
				Properties.Settings.Default.DefaultTextFormat = true;
				Properties.Settings.Default.AltTextFormat = false;
				Properties.Settings.Default.DownloadSpotifyAlbumArt = false;
				Properties.Settings.Default.FileSavePath = Global.DefaultSongFileName;				
				Properties.Settings.Default.Save();

				// The radio buttons are set to match the reset values, so the closing handler
				// writes the same values back instead of the old choice.
				defaultformatradioButton.IsChecked = true;
				altformatradioButton.IsChecked = false;
				downloadspotifyartyesradioButton.IsChecked = false;
				downloadspotifyartnoradioButton.IsChecked = true;
				defaultsavelocationradioButton.IsChecked = true;
				customsavelocationradioButton.IsChecked = false;
			}
			
		}

		/// <summary>
		///		Triggered when user clicks "Update Later" in the updater flyout
		///		Just closes the window without updating
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateLaterButton_Click(object sender, RoutedEventArgs e)
		{
			updateFlyout.IsOpen = !updateFlyout.IsOpen;
		}

		/// <summary>
		///     Triggered when user clicks "Update Now" in the updater flyout
		///		Opens the update download address
		///		Closes the updater flyout
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UpdateNowButton_Click(object sender, RoutedEventArgs e)
		{
			// Opens the update address through the shell, then closes the flyout.
			Process.Start(Update.Url);
			updateFlyout.IsOpen = !updateFlyout.IsOpen;
		}

		/// <summary>
		///     Opens and closes the welcome flyout panel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WelcomeButton_Click(object sender, RoutedEventArgs e)
		{
			WelcomeFlyout.IsOpen = !WelcomeFlyout.IsOpen;
		}

		/// <summary>
		///     Opens the url for OBS forums thread
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void VisitForumButton_Click(object sender, RoutedEventArgs e)
		{
			Process.Start("https://obsproject.com/forum/threads/musicbuddy.82228/");
		}

		/// <summary>
		///     Opens my twitter account
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MyTwitterButton_Click(object sender, RoutedEventArgs e)
		{
			Process.Start("https://twitter.com/evdedor");
		}

		/// <summary>
		///     Textbox is disabled and enabled depending on if the custom save radio button is checked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CustomsavelocationradioButton_Checked(object sender, RoutedEventArgs e)
		{
			savelocationTextBox.IsEnabled = true;
		}

		/// <summary>
		///     Disables the new save location textbox and updates it to default string
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CustomsavelocationradioButton_Unchecked(object sender, RoutedEventArgs e)
		{
			// Unchecking restores the placeholder text, so no stale folder stays in the box.
			savelocationTextBox.IsEnabled = false;
			savelocationTextBox.Text = "CLICK TO CHANGE SAVE LOCATION";
		}

		/// <summary>
		///     Changes the cursor to a hand when the mouse enters the enabled textbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SavelocationTextBox_MouseEnter(object sender, MouseEventArgs e)
		{
			// The hand cursor appears only while the box is enabled, that is, while the custom
			// location is selected.
			if(savelocationTextBox.IsEnabled)
			{
				this.Cursor = System.Windows.Input.Cursors.Hand;
			}
		}

		/// <summary>
		///     Changes the cursor back to an arrow when the mouse leaves the enabled textbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void savelocationTextBox_MouseLeave(object sender, MouseEventArgs e)
		{
			if (savelocationTextBox.IsEnabled)
			{
				this.Cursor = System.Windows.Input.Cursors.Arrow;
			}
		}

		/// <summary>
		///		Gets the save location from user input
		///		Updates the textbox with the selected path
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void savelocationTextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Wired to PreviewMouseLeftButtonDown because a TextBox handles the plain mouse-down
			// itself. Clicks are ignored while the box is disabled.
			if (savelocationTextBox.IsEnabled)
			{
				FolderBrowserDialog fbd = new FolderBrowserDialog();
				fbd.SelectedPath = AppDomain.CurrentDomain.BaseDirectory;
				var result = fbd.ShowDialog();

				if (result == System.Windows.Forms.DialogResult.OK)
				{
					Console.WriteLine(fbd.SelectedPath);
					// A trailing backslash is added so the file name can be appended directly when
					// settings are saved.
					savelocationTextBox.Text = fbd.SelectedPath + @"\";
				}
			}
		}
	}
}
