using System;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// One row per logged device event.
	/// </summary>
	[Table(TableName)]
	public class LogEvents : BaseDataBaseModel
	{
		public const string TableName = "LogEvents";

		private static readonly object CreatedOnLock = new object();
		private static DateTime lastCreatedOn = DateTime.MinValue;

		/// <summary>
		/// CreatedOn is unique, so each new event takes a value later than the one created
		/// before it.
		/// </summary>
		public LogEvents()
		{
			CreatedOn = NextCreatedOn();
		}

		private static DateTime NextCreatedOn()
		{
			lock (CreatedOnLock)
			{
				var now = DateTime.Now;
				if (now <= lastCreatedOn)
					now = lastCreatedOn.AddTicks(1);
				lastCreatedOn = now;
				return now;
			}
		}

		[Column("CreatedOn"), NotNull, Unique]
		public DateTime CreatedOn { get; set; }

		[Column("EventText"), NotNull]
		public string EventText { get; set; }

		/// <summary>
		/// Links the event to a device; stored as an int while other tables hold DeviceId as a
		/// 64-bit value.
		/// </summary>
		[Column("DeviceId"), NotNull]
		public int DeviceId { get; set; }
	}
}
