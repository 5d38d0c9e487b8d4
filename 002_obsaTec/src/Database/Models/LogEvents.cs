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

		/// <summary>
		/// CreatedOn is unique, so two events created at the same DateTime.Now value conflict on
		/// insert.
		/// </summary>
		public LogEvents()
		{
			CreatedOn = DateTime.Now;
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
