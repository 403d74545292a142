using System.Windows;

namespace MusicBuddy
{
    /// <inheritdoc cref="Application" />
    /// <summary>
    ///     Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <inheritdoc />
        /// <summary>
        ///     Called when the application exits.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnExit(ExitEventArgs e)
        {
            // Calling the base keeps the Exit event raised for any subscribers.
            base.OnExit(e);
        }

        /// <inheritdoc />
        /// <summary>
        ///     Called when the windows session is ending.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            // Calling the base keeps the SessionEnding event raised, whose handlers may cancel the
            // logoff.
            base.OnSessionEnding(e);
        }
    }
}
