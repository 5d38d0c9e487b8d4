using System;
using SQLite;

namespace Core.Models
{
    /// <summary>
    /// Log entry.
    /// </summary>
    [Table("Logs")]
    public class LogEntry
    {
        public LogEntry()
        {

        }

        public LogEntry(string message)
        {
            // ToBinary keeps the Local kind, so Created reads back a local DateTime.
            this.Time = DateTime.Now.ToBinary();
            this.logLevel = LogLevelEnum.Info;
            this.Message = message;
        }

        /// <summary>
        /// Primary Key for DB Record
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey, AutoIncrement, Column("id")]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Time as the binary (ToBinary) representation of a DateTime
        /// </summary>
        /// <value>The received.</value>
        [Column("time")]
        public long Time 
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the enum's name as text, such as "Info"; this is the only level value that is
        /// persisted.
        /// </summary>
        [Column("logLevel")]
        public string logLevelStr
        {
            get;
            set;
        }

        [Ignore]
        public LogLevelEnum logLevel
        {
            get
            {
                // Enum.Parse throws when logLevelStr is null, as on an entry made with the
                // parameterless constructor and never given a level, or when the text is not a
                // LogLevelEnum name.
                return (LogLevelEnum)Enum.Parse(typeof(LogLevelEnum), logLevelStr);
            }
            set
            {
                this.logLevelStr = value.ToString();
            }
        }

        /// <summary>
        /// Gets the created.
        /// </summary>
        /// <value>The created.</value>
        [Ignore]
        public DateTime Created
        {
            get
            {
                return DateTime.FromBinary(this.Time);
            }
        }

        /// <summary>
        /// Gets the created.
        /// </summary>
        /// <value>The created.</value>
        [Ignore]
        public string DisplayCreated
        {
            get
            {
                // "G" uses the current culture, so the same entry displays differently on devices
                // with different regional settings.
                return this.Created.ToString("G");
            }
        }

        /// <summary>
        /// Log message
        /// </summary>
        /// <value>The message.</value>
        [Column("message")]
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// Additional log information
        /// </summary>
        /// <value>The additional information.</value>
        [Column("additional")]
        public string Additional
        {
            get;
            set;
        }

        /// <summary>
        /// Table Name
        /// </summary>
        public const string Table_Name = "Logs";

        /// <summary>
        /// Gets the since.
        /// </summary>
        /// <returns>The since.</returns>
        public static Int64 getRetentionSince()
        {
            // The cutoff is exactly one day before now, in the same binary encoding as Time.
            var retention = DateTime.Now;
            retention = retention.AddDays(-1);

            return retention.ToBinary();
        }
    }
}
