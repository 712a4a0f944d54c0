using System;
using System.Windows.Forms;

namespace TALLENEX.Shared.Utility
{
    /// <summary>
    /// Reports errors to the user. One instance serves the whole program.
    /// </summary>
    public class ErrorHandler
    {
        /// <summary>
        /// How serious an error is; it sets the icon of the message box.
        /// </summary>
        public enum ErrorLevel
        {
            /// <summary>
            /// For information: the user may carry on.
            /// </summary>
            Low,

            /// <summary>
            /// Something was refused or undone: a warning.
            /// </summary>
            Medium,

            /// <summary>
            /// An operation failed: an error.
            /// </summary>
            High
        }

        private static readonly ErrorHandler mInstance = new ErrorHandler();

        private ErrorHandler()
        {
        }

        /// <summary>
        /// Gets the one error handler.
        /// </summary>
        public static ErrorHandler Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// Shows the message in a message box, without writing it to a log. The exception's
        /// message, when there is one, is shown below it.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="exception">The exception behind it, or null.</param>
        /// <param name="level">How serious the error is.</param>
        public void ReportErrorMessageBoxNoLog(string message, Exception exception, ErrorLevel level)
        {
            string text = exception == null ? message : message + Environment.NewLine + Environment.NewLine + exception.Message;
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, GetIcon(level));
        }

        private static MessageBoxIcon GetIcon(ErrorLevel level)
        {
            switch (level)
            {
                case ErrorLevel.Low:
                    return MessageBoxIcon.Information;
                case ErrorLevel.Medium:
                    return MessageBoxIcon.Warning;
                default:
                    return MessageBoxIcon.Error;
            }
        }
    }
}
