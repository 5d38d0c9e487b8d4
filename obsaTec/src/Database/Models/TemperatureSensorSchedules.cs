using obsaTec.Models.Enums;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// The schedule of one temperature sensor, linked by SensorId. The periods' flags are not
	/// stored here.
	/// </summary>
	[Table(TableName)]
	public class TemperatureSensorSchedules : BaseDataBaseModel
	{
		public const string TableName = "TemperatureSensorSchedules";

		[Column("SensorId"), NotNull]
		public long SensorId { get; set; }

		[Column("Mode"), NotNull]
		public TempScheduleMode Mode { get; set; }

		[Column("Degree"), NotNull]
		public double Degree { get; set; }

		[Column("Period"), NotNull]
		public int Period { get; set; }

		[Column("Interval"), NotNull]
		public int Interval { get; set; }

		[Column("EconomDegree"), NotNull]
		public double EconomDegree { get; set; }
	}
}
