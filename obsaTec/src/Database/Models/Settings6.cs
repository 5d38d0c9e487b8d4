/*
 * Maps one Settings6 row for the device in DeviceId. It holds the state level, 64-bit arm and
 * disarm delays, flags for SMS on arm, disarm, state and alarm, sound, power control, external
 * power, the microphone and calls, plus the indicator and the arming output number.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	[Table(TableName)]
	public class Settings6 : BaseDataBaseModel
	{
		public const string TableName = "Settings6";

		/// <summary>
		/// SettingId has no setter and simply returns the inherited Id, so it always equals this
		/// row's primary key. Phones and PhoneSettings point at a settings row through a SettingId
		/// value.
		/// </summary>
		[Column("SettingId")]
		public Int64 SettingId => Id;

		[Column("StateLevel"), NotNull]
		public int StateLevel { get; set; }

		[Column("ArmDelay"), NotNull]
		public Int64 ArmDelay { get; set; }

		[Column("DisarmDelay"), NotNull]
		public Int64 DisarmDelay { get; set; }

		[Column("SendSmsArm")]
		public bool SendSmsArm { get; set; }

		[Column("SendSmsDisarm")]
		public bool SendSmsDisarm { get; set; }

		[Column("Sound")]
		public bool Sound { get; set; }

		[Column("PowerControl")]
		public bool PowerControl { get; set; }
		
		[Column("ExternalIbp")]
		public bool ExternalIbp { get; set; }

		[Column("AddTimeToSms")]
		public bool AddTimeToSms { get; set; }

		[Column("TurnOnMicrophone")]
		public bool TurnOnMicrophone { get; set; }

		[Column("SendSmsState")]
		public bool SendSmsState { get; set; }

		[Column("AlarmSendSms")]
		public bool AlarmSendSms { get; set; }

		[Column("AlarmCall")]
		public bool AlarmCall { get; set; }

		[Column("SendSmsToAll")]
		public bool SendSmsToAll { get; set; }

		/// <summary>
		/// The number of the output switched on at arming (DeviceSettings.OutputArmNumber).
		/// </summary>
		[Column("OutputArmId")]
		public Int64 OutputArmNumber { get; set; }

		[Column("Indicator"), NotNull]
		public int Indicator { get; set; }

		/// <summary>
		/// UpdatedOn is NotNull, but no constructor here sets it, so a new instance holds
		/// DateTime.MinValue until the caller assigns a time.
		/// </summary>
		[Column("UpdatedOn"), NotNull]
		public DateTime UpdatedOn { get; set; }

		[Column("DeviceId"), NotNull]
		public Int64 DeviceId { get; set; }

		[Column("IsAproved")]
		public bool IsAproved { get; set; }
	}
}
