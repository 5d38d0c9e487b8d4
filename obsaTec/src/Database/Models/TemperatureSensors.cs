/*
 * Maps one row of the TemperatureSensors SQLite table, and inherits further members from
 * BaseDataBaseModel. The columns hold the sensor's identity and on state, a corruption flag,
 * actual and set temperatures with low, high, mode, up and down values, and OutputId and DeviceId.
 */
using SQLite;
using System;

namespace obsaTec.Database.Models
{
    [Table("TemperatureSensors")]
    public class TemperatureSensors : BaseDataBaseModel
    {
        public const string TableName = "TemperatureSensors";

        /// <summary>
        /// Unlike the key columns of the other two models, this property has no PrimaryKey or
        /// AutoIncrement attribute, so the database does not generate its value.
        /// </summary>
        [Column("SensorId")]
        public long SensorId { get; set; }

        [Column("SensorType"), NotNull]
        public int SensorType { get; set; }

        [Column("Number"), NotNull]
        public int Number { get; set; }

        [Column("Name"), NotNull]
        public string Name { get; set; }

        /// <summary>
        /// Stored as int rather than bool like the other flags, so the column can hold values other
        /// than 0 and 1.
        /// </summary>
        [Column("IsOn"), NotNull]
        public int IsOn { get; set; }

        [Column("IsCorrupted"), NotNull]
        public bool IsCorrupted { get; set; }

        [Column("ActualDegree"), NotNull]
        public double ActualDegree { get; set; }

        [Column("SetDegree"), NotNull]
        public double SetDegree { get; set; }

        [Column("LowDegree"), NotNull]
        public double LowDegree { get; set; }

        [Column("HighDegree"), NotNull]
        public double HighDegree { get; set; }

        [Column("ModeDegree"), NotNull]
        public double ModeDegree { get; set; }

        [Column("UpDegree"), NotNull]
        public double UpDegree { get; set; }

        [Column("DownDegree"), NotNull]
        public double DownDegree { get; set; }

        /// <summary>
        /// Nullable, unlike Settings9.UpdatedOn, so a row can have no update time.
        /// </summary>
        [Column("UpdatedOn")]
        public Nullable<DateTime> UpdatedOn { get; set; }

        [Column("IsMain"), NotNull]
        public bool IsMain { get; set; }

        [Column("OutputId"), NotNull]
        public long OutputId { get; set; }

        [Column("DeviceId"), NotNull]
        public long DeviceId { get; set; }

        [Column("IsAproved")]
        public bool IsAproved { get; set; }
    }
}
