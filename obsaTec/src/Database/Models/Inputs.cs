using System;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// One row per device input, tied to its device through DeviceId.
	/// </summary>
	[Table(TableName)]
	public class Inputs : BaseDataBaseModel
	{
		public const string TableName = "Inputs";

		/// <summary>
		/// Read-only mirror of Id, so it has no setter and always returns the base key.
		/// </summary>
		[PrimaryKey, AutoIncrement, Column("InputId")]
		public int InputId => Id;

		/// <summary>
		/// A flag column, distinct from the integer Type below, which holds the sabotage or
		/// security kind.
		/// </summary>
		[Column("InputType"), NotNull, Default(true, false)]
		public bool InputType { get; set; }

		/// <summary>
		/// 0 - Sabotage input
		/// 1 - Security input
		/// </summary>
		[Column("Type"), NotNull, Default(true, 0)]
		public int Type { get; set; }

		[Column("Number"), NotNull, Default(true, 0)]
		public int Number { get; set; }

		[Column("Name"), NotNull, Default(true, "Input")]
		public string Name { get; set; }

		/// <summary>
		/// Display label for the normal state, stored as text with "Normal" as the table default.
		/// </summary>
		[Column("NormState"), Default(true, "Normal")]
		public string NormStateName { get; set; }

		/// <summary>
		/// Display label for the alarm state, with "Alarm" as the table default.
		/// </summary>
		[Column("AlarmState"), Default(true, "Alarm")]
		public string AlarmStateName { get; set; }

		[Column("ArmDelay"), NotNull, Default(true, 0)]
		public int ArmDelay { get; set; }

		[Column("DisarmDelay"), NotNull, Default(true, 0)]
		public int DisarmDelay { get; set; }

		/// <summary>
		/// Stored as an int, not a bool, so code must compare against a number rather than true or
		/// false.
		/// </summary>
		[Column("IsOn"), NotNull, Default(true, 0)]
		public int IsOn { get; set; }

		[Column("IsControl24On"), NotNull, Default(true, false)]
		public bool IsControl24On { get; set; }

		[Column("IsAutoArm"), NotNull, Default(true, false)]
		public bool IsAutoArm { get; set; }

		[Column("IsSendMmsToEmail"), NotNull, Default(true, false)]
		public bool IsSendMmsToEmail { get; set; }

		[Column("IsUseRecordDuringCall"), NotNull, Default(true, false)]
		public bool IsUseRecordDuringCall { get; set; }

		[Column("IsVideoCallOn"), NotNull, Default(true, false)]
		public bool IsVideoCallOn { get; set; }

		[Column("IsSendAlarmToServer"), NotNull, Default(true, false)]
		public bool IsSendAlarmToServer { get; set; }

		[Column("IsRecordPhotoToSd"), NotNull, Default(true, false)]
		public bool IsRecordPhotoToSd { get; set; }

		[Column("PhotosAmountSd"), NotNull, Default(true, 0)]
		public int PhotosAmountSd { get; set; }

		[Column("IsRecordVideoToSd"), NotNull, Default(true, false)]
		public bool IsRecordVideoToSd { get; set; }

		/// <summary>
		/// A long, unlike PhotosAmountSd, so values here may exceed the int range.
		/// </summary>
		[Column("VideoSd"), NotNull, Default(true, 0)]
		public long VideoSd { get; set; }

		/// <summary>
		/// Nullable, so an input never updated keeps null rather than DateTime.MinValue.
		/// </summary>
		[Column("UpdatedOn"), Default(true, null)]
		public DateTime? UpdatedOn { get; set; }

		[Column("InputExtendedType"), NotNull, Default(true, 0)]
		public int InputExtendedType { get; set; }

		[Column("IsMain"), NotNull, Default(true, false)]
		public bool IsMain { get; set; }

		/// <summary>
		/// Device to which input belongs
		/// </summary>
		[Column("DeviceId"), NotNull, Default(true, 1)]
		public long DeviceId { get; set; }

		#region Records

		/// <summary>
		/// Что при срабатывании тревоги. Номера телефонов для посылки SMS. 
		/// (словарь - номер телефона и настройки: SMS, MMS, SIP видео вызов, SIP звонок. 
		/// Максимум можно указать 4 телефона)
		/// </summary>
		[Column("PhonesSendSmsDuringAlarm"), Default(true, "00000000")]
		public string PhonesSendSmsDuringAlarm { get; set; }
		/// <summary>
		/// Что при срабатывании тревоги. Номера телефонов для посылки MMS. 
		/// (словарь - номер телефона и настройки: SMS, MMS, SIP видео вызов, SIP звонок. 
		/// Максимум можно указать 4 телефона)
		/// </summary>
		[Column("PhonesSendMmsDuringAlarm"), Default(true, "00000000")]
		public string PhonesSendMmsDuringAlarm { get; set; }
		/// <summary>
		/// Что при срабатывании тревоги. Номера телефонов для голосового набора. 
		/// (словарь - номер телефона и настройки: SMS, MMS, SIP видео вызов, SIP звонок. 
		/// Максимум можно указать 4 телефона)
		/// </summary>
		[Column("PhonesVoiceCall"), Default(true, "00000000")]
		public string PhonesVoiceCall { get; set; }
		/// <summary>
		/// Что при срабатывании тревоги.Номера телефонов для посылки SMS если нет связи с сервером
		/// (словарь - номер телефона и настройки: SMS, MMS, SIP видео вызов, SIP звонок.
		/// Максимум можно указать 4 телефона)
		/// </summary>
		[Column("PhonesSendSmsIfServerUnavailable"), Default(true, "00000000")]
		public string PhonesSendSmsIfServerUnavailable { get; set; }

		#endregion

		/// <summary>
		/// Approval flag shared in name with Devices, Outputs and Settings6.
		/// </summary>
		[Column("IsAproved")]
		public bool IsAproved {get; set;}
	}
}
