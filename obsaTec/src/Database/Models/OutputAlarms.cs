/*
 * Maps one OutputAlarms row that links an input to an output by InputId and OutputId. It holds
 * flags for how the output reacts to an alarm, a DuringTime span, and the owning device in
 * DeviceId.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	[Table(TableName)]
	public class OutputAlarms : BaseDataBaseModel
	{
		public const string TableName = "OutputAlarms";

		public OutputAlarms() { }

		/// <summary>
		/// The setters are public: SQLite maps only properties with public setters to columns.
		/// </summary>
		[Column("InputId"), NotNull, Default(true, 1)]
		public int InputId { get; set; }

		[Column("OutputId"), NotNull, Default(true, 1)]
		public int OutputId { get; set; }

		[Column("IsOutputAlarmOn"), NotNull, Default(true, false)]
		public bool IsOutputAlarmOn { get; set; }

		/// <summary>
		/// DuringTime is held as a TimeSpan, and a new instance starts at TimeSpan.Zero.
		/// </summary>
		[Column("DuringTime"), Default(true, 0)]
		public TimeSpan DuringTime { get; set; }

		[Column("IsOutputAlarmOnWithoutDelay"), NotNull, Default(true, false)]
		public bool IsOutputAlarmOnWithoutDelay { get; set; }

		[Column("IsOutputOnAlways"), NotNull, Default(true, false)]
		public bool IsOutputOnAlways { get; set; }

		[Column("DeviceId"), NotNull]
		public Int64 DeviceId { get; set; }
	}
}
