/*
 * Maps one day of an output's schedule, keyed by its own auto-increment Int64 DayPeriodId.
 * OutputId names the output and IsActivated is a per-day flag. OutputScheduleDayPeriodValues rows
 * point here by DayPeriodId.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// Day periods from output schedule
	/// </summary>
	[Table(TableName)]
	public class OutputScheduleDayPeriods
	{
		public const string TableName = "OutputScheduleDayPeriods";

		[PrimaryKey, AutoIncrement, Column("DayPeriodId")]
		public Int64 DayPeriodId { get; set; }

		[Column("Day"), NotNull]
		public int Day { get; set; }

		[Column("IsActivated"), NotNull]
		public bool IsActivated { get; set; }
		
		[Column("OutputId"), NotNull]
		public Int64 OutputId { get; set; }
	}
}
