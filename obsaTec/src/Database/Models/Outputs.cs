/*
 * Maps one output of a device, scoped by DeviceId. It holds the output's type, number, name,
 * TimePeriod and TimeInterval values, the labels for its on and off states, and its current state.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	[Table(TableName)]
	public class Outputs : BaseDataBaseModel
	{
		public const string TableName = "Outputs";

		/// <summary>
		/// OutputId is a plain column, separate from the inherited auto-increment Id key, so
		/// inserts do not generate it.
		/// </summary>
		[Column("OutputId")]
		public Int64 OutputId { get; set; }

		[Column("OutputType"), NotNull]
		public int OutputType { get; set; }

		[Column("Number"), NotNull]
		public int Number { get; set; }

		[Column("Name"), NotNull]
		public string Name { get; set; }

		[Column("TimePeriod"), NotNull]
		public int TimePeriod { get; set; }

		[Column("TimeInterval"), NotNull]
		public int TimeInterval { get; set; }

		[Column("UpdatedOn")]
		public DateTime? UpdatedOn { get; set; }

		[Column("OnState")]
		public string OnStateName { get; set; }

		[Column("OffState")]
		public string OffStateName { get; set; }

		/// <summary>
		/// IsOn is an int stored in the State column, not a bool. OnStateName and OffStateName are
		/// likewise stored as OnState and OffState, so raw SQL has to use those column names.
		/// </summary>
		[Column("State")]
		public int IsOn { get; set; }

		[Column("IsMain"), NotNull]
		public bool IsMain { get; set; }

		[Column("DeviceId"), NotNull]
		public Int64 DeviceId { get; set; }

		[Column("IsAproved")]
		public bool IsAproved { get; set; }
	}
}
