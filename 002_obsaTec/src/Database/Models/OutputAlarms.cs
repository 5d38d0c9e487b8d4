using System;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// Links one input to one output and says how that output reacts to an alarm on the input.
	/// </summary>
	[Table(TableName)]
	public class OutputAlarms : BaseDataBaseModel
	{
		public const string TableName = "OutputAlarms";

		/// <summary>
		/// Keeps a public parameterless constructor so the ORM can create rows when reading.
		/// </summary>
		public OutputAlarms() { }

		/// <summary>
		/// The setters are internal, so only this assembly can set the link and its options.
		/// </summary>
		[Column("InputId"), NotNull, Default(true, 1)]
		public int InputId { get; internal set; }

		[Column("OutputId"), NotNull, Default(true, 1)]
		public int OutputId { get; internal set; }

		[Column("IsOutputAlarmOn"), NotNull, Default(true, false)]
		public bool IsOutputAlarmOn { get; internal set; }

		/// <summary>
		/// A TimeSpan column whose table default is 0, meaning zero duration.
		/// </summary>
		[Column("DuringTime"), Default(true, 0)]
		public TimeSpan DuringTime { get; internal set; }

		[Column("IsOutputAlarmOnWithoutDelay"), NotNull, Default(true, false)]
		public bool IsOutputAlarmOnWithoutDelay { get; internal set; }

		[Column("IsOutputOnAlways"), NotNull, Default(true, false)]
		public bool IsOutputOnAlways { get; internal set; }

		/// <summary>
		/// The only member here with a public setter.
		/// </summary>
		[Column("DeviceId"), NotNull]
		public Int64 DeviceId { get; set; }
	}
}
