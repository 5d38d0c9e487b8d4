using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Core.Data;
using Core.Models;
using SQLite;


namespace Core.Logging
{
    /// <summary>
    /// Logger class
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Write only ever adds to this list and nothing removes from it, so it grows for the life
        /// of the process.
        /// </summary>
        static List<string> _logs;

        /// <summary>
        /// Gets the logs.
        /// </summary>
        /// <value>The logs.</value>
        public static List<string> Logs
        {
            get
            {
                return _logs ?? (_logs = new List<string>());
            }
        }

        /// <summary>
        /// Track the specified Message and Area.
        /// </summary>
        /// <param name="Message">Message.</param>
        /// <param name="Area">Area.</param>
        public static void Track(string Message, [CallerMemberName]string Area = null)
        {
            // A blank message is never saved to the database; only a marker naming the caller goes
            // to the in-memory list.
            if (string.IsNullOrWhiteSpace(Message))
            {
                Write(" NULL TRACE -> " + Area);
                return;
            }

            // Area defaults to the calling member's name, so Track("x") called from refreshLogs
            // stores "refreshLogs->x".
            if(Area != null)
                Message = Area + "->" + Message;

            //save to DB
            if (Enabled)
                DataManager<LogEntry>.Instance.InsertEntry(new LogEntry(Message));
            
            // Only the in-memory copy gets this prefix. "h" is a 12-hour clock with no AM/PM
            // marker, so 1:05 in the morning and 1:05 in the afternoon both print as "1:05:...".
            Message = string.Format("{0:h:mm:ss.fff} {1}", DateTime.Now, Message);
            Write(Message);
        }

        /// <summary>
        /// Tracks the message with formatting.
        /// </summary>
        /// <param name="Message">Message.</param>
        /// <param name="args">Arguments.</param>
        public static void TraceFmt(string Message, params Object[] args)
        {
            if (args != null && args.Length > 0)
            {
                // Without args the message is used as is, so braces in it cannot throw; with args,
                // they must form a valid format string.
                Message = string.Format(Message, args);
            }

            //save to DB
            if (Enabled)
                DataManager<LogEntry>.Instance.InsertEntry(new LogEntry(Message));

            Message = string.Format("{0:h:mm:ss.fff} {1}", DateTime.Now, Message);
            Write(Message);
        }

        /// <summary>
        /// Logs the exception.
        /// </summary>
        /// <returns>The exception.</returns>
        /// <param name="ex">Ex.</param>
        /// <param name="Area">Area.</param>
        public static void LogException(Exception ex, string Area = null)
        {
            // ex must not be null.
            var message = ex.Message;
            LastException = message;
            ExceptionCount++;

            if (Area != null)
                message = Area + "->" + message;

            //save to DB (NOT DB Exceptions!)
            if (Enabled && !(ex is SQLiteException))
            {
                // Two rows are written: the message, then the stack trace, which is null for an
                // exception that was never thrown.
                DataManager<LogEntry>.Instance.InsertEntry(new LogEntry(message));
                DataManager<LogEntry>.Instance.InsertEntry(new LogEntry(ex.StackTrace));
            }

            Write("EXCEPTION: " + message);
            Write("STACK TRACE: " + ex.StackTrace);

            //Log inner exceptions as well
            var innerException = ex.InnerException;

            // Each inner level is logged again under "INNER EX", so ExceptionCount rises once per
            // level and LastException ends as the innermost message. For example, one inner
            // exception adds 2 to the count.
            if (innerException != null)
                LogException(innerException, "INNER EX");
        }

        /// <summary>
        /// Gets or sets the last ex.
        /// </summary>
        /// <value>The last ex.</value>
        public static string LastException { get; set; }

        /// <summary>
        /// Gets or sets the exception count.
        /// </summary>
        /// <value>The exception count.</value>
        public static int ExceptionCount { get; set; }

        /// <summary>
        /// Write the specified message.
        /// </summary>
        /// <param name="message">Message.</param>
        public static void Write(string message)
        {
            // The recursion stops after one step because the marker text is not blank.
            if (string.IsNullOrWhiteSpace(message))
            {
                Write(" NULL WRITE -> ");
                return;
            }

            Logs.Add(message);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="T:Core.Logging.Logger"/> enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public static bool Enabled { get; set; } = true;
    }
}
