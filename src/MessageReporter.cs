using System;
using System.Windows.Forms;
using Thorlabs.TELDEVIA.CoreInterfaces;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// The program's message reporter: errors, warnings and the messages meant for the user reach
    /// the user in a message box, the rest goes to the console only.
    /// </summary>
    public class MessageReporter : IMessageReporter
    {
        public void ReportMessage(string message)
        {
            ReportMessage(message, null, MessageTypeHint.Information);
        }

        public void ReportMessage(string message, string details)
        {
            ReportMessage(message, details, MessageTypeHint.Information);
        }

        public void ReportMessage(string message, string details, MessageTypeHint hint)
        {
            Console.WriteLine("[" + hint + "] " + message + (string.IsNullOrEmpty(details) ? "" : " - " + details));
            if (hint == MessageTypeHint.UserInformation)
            {
                MessageBox.Show(message, "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (hint == MessageTypeHint.Warning || hint == MessageTypeHint.DetailsInLogFile)
            {
                MessageBox.Show(message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (hint >= MessageTypeHint.Error)
            {
                MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
