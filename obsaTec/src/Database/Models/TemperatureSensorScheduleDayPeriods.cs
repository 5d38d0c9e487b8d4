/*
 * Maps one row of the TemperatureSensorScheduleDayPeriods SQLite table: a Day number, a Degree
 * value and an all-time flag, keyed by a database-assigned DayPeriodId.
 */
using SQLite;

namespace obsaTec.Database.Models
{
    [Table("TemperatureSensorScheduleDayPeriods")]
    public class TemperatureSensorScheduleDayPeriods
    {
        public const string TableName = "TemperatureSensorScheduleDayPeriods";

        [PrimaryKey, AutoIncrement]
        [Column("DayPeriodId")]
        public long DayPeriodId { get; set; }

        [Column("Day"), NotNull]
        public int Day { get; set; }

        [Column("Degree"), NotNull]
        public double Degree { get; set; }

        [Column("IsUseForAllTime"), NotNull]
        public bool IsUseForAllTime { get; set; }

        /// <summary>
        /// Shares its name with the TemperatureSensors column, but no constraint here makes the
        /// value match a stored sensor.
        /// </summary>
        [Column("SensorId"), NotNull]
        public long SensorId { get; set; }
    }
}
