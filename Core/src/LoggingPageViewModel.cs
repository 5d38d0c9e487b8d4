/*
 * Backs a log viewer page. On construction it loads the entries returned by GetAllEntries into
 * LogData, whose setter raises a change notification so bound views refresh. Three commands wrap
 * private handlers. Close pops the modal page, copy formats each entry as its display time and
 * message and hands the text to a platform share service, and clear asks for confirmation, deletes
 * the stored rows, writes a marker entry and reloads.
 */
using System;
using Core.Data;
using System.Collections.Generic;
using System.Text;
using Core.Models;
using Xamarin.Forms;

namespace Core
{
    /********************************************
     * CLASS DEFINITIONS
     *******************************************/
    public class LoggingPageViewModel : CoreViewModel
    {
        List<LogEntry> logData;

        public LoggingPageViewModel()
        {
            // Loading here means LogData is filled before any binding reads it, so the page opens
            // with the stored entries rather than null.
            refreshLogs();
        }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        /// <value>The close command.</value>
        public Command CloseCommand
        {
            get
            {
                return this.GetCommand(close, "CloseCommand");
            }
        }

        /// <summary>
        /// Gets the copy command.
        /// </summary>
        /// <value>The copy command.</value>
        public Command CopyCommand
        {
            get
            {
                return this.GetCommand(copyToClipboard, "CopyCommand");
            }
        }

        /// <summary>
        /// Gets the clear command.
        /// </summary>
        /// <value>The clear command.</value>
        public Command ClearCommand
        {
            get
            {
                return this.GetCommand(clearLogs, "ClearCommand");
            }
        }

        /// <summary>
        /// Close
        /// </summary>
        async void close()
        {
            // Passing false to PopModalAsync dismisses the modal page without animation.
            await this.Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Copies to clipboard.
        /// </summary>
        void copyToClipboard()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("Log Data Extacted:");

            // Each entry becomes one line such as "<DisplayCreated>: <Message>", below a fixed
            // header line.
            foreach (var entry in LogData)
            {
                builder.AppendLine(string.Format("{0}: {1}", entry.DisplayCreated, entry.Message));
            }

            IShareService shareService = DependencyService.Get<IShareService>();

            // If no IShareService is registered on the platform, the text is built but nothing is
            // shared and no error is shown.
            if (shareService != null)
            {
                //share
                ShareItem item = new ShareItem() {
                    Caption = "Device Logs",
                    Message = builder.ToString()
                };

                shareService.ShareLogs(item, null);
            }
        }

        /// <summary>
        /// Gets or sets the log data.
        /// </summary>
        /// <value>The log data.</value>
        public List<LogEntry> LogData
        {
            get
            {
                return this.logData;
            }

            set
            {
                this.logData = value;
                // Raising "LogData" is what makes a bound list redraw after refreshLogs replaces
                // the whole list.
                this.raisePropertyChanged("LogData");
            }
        }

        /// <summary>
        /// Refreshs the logs.
        /// </summary>
        void refreshLogs()
        {
            this.LogData = DataManager<LogEntry>.Instance.GetAllEntries();
        }

        async void clearLogs()
        {
            // Nothing is deleted unless the user picks "Yes"; Cancel returns before any store
            // call.
            var isClear = await Application.Current.MainPage.DisplayAlert("Are you sure?", "Clear all log entries?", "Yes", "Cancel");

            if (!isClear)
                return;
            
            DataManager<LogEntry>.Instance.DeleteAllEntries();
            // Writing a marker right after the delete leaves a visible record that the log was
            // cleared on purpose, and refreshLogs then shows it.
            DataManager<LogEntry>.Instance.InsertEntry(new LogEntry("Logs Manually Cleared."));

            refreshLogs();
        }
    }
}
