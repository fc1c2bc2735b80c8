/*
 * Shows notifications as modal WinForms message boxes with a single OK button.
 */
using System.Windows.Forms;

namespace Snooker_Manager_POS.Logic
{
    /// <summary>
    /// WinForms implementation of <see cref="INotificationService"/> that delegates to
    /// MessageBox.Show.
    /// </summary>
    public class MessageBoxNotificationService : INotificationService
    {
        public void ShowMessage(string message, string title, NotificationType type)
        {
            // Any NotificationType other than these three is shown with no icon.
            MessageBoxIcon icon = type switch
            {
                NotificationType.Information => MessageBoxIcon.Information,
                NotificationType.Warning     => MessageBoxIcon.Warning,
                NotificationType.Error       => MessageBoxIcon.Error,
                _                            => MessageBoxIcon.None
            };

            // MessageBox.Show is modal and returns only after the user dismisses the box.
            MessageBox.Show(message, title, MessageBoxButtons.OK, icon);
        }
    }
}
