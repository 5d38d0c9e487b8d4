/*
 * Maps one time point in a schedule day: at Hour and Minutes the output takes Value. Each row
 * belongs to an OutputScheduleDayPeriods row through DayPeriodId, and it has its own Int64 key
 * instead of BaseDataBaseModel's Id.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// Day period values from schedule
	/// </summary>
	[Table(TableName)]
	public class OutputScheduleDayPeriodValues
	{
		public const string TableName = "OutputScheduleDayPeriodValues";

		[PrimaryKey, AutoIncrement, Column("DayPeriodValueId")]
		public Int64 DayPeriodValueId { get; set; }

		[Column("Hour"), NotNull]
		public int Hour { get; set; }

		[Column("Minutes"), NotNull]
		public int Minutes { get; set; }

		[Column("Value"), NotNull]
		public bool Value { get; set; }
		
		[Column("DayPeriodId"), NotNull]
		public Int64 DayPeriodId { get; set; }
	}
}
