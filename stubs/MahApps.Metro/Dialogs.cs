// Stand-in for the MahApps.Metro dialogs, which no package registry here serves: a Yes/No message
// box owned by the window.
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        AffirmativeAndNegative
    }

    public enum MessageDialogResult
    {
        Negative,
        Affirmative
    }

    public static class DialogManager
    {
        /// <summary>
        /// Answers Affirmative for yes and Negative for no.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(MetroWindow window, string title, string message, MessageDialogStyle style)
        {
            MessageBoxResult answer = MessageBox.Show(window, message, title, MessageBoxButton.YesNo);
            return Task.FromResult(answer == MessageBoxResult.Yes ? MessageDialogResult.Affirmative : MessageDialogResult.Negative);
        }
    }
}
