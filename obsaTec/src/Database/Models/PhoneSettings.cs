/*
 * Maps one call setting: an Action code for the phone named by PhoneId, linked to an input by
 * InputId and to a settings row by SettingId, with an IsActive flag. It uses its own
 * auto-increment Int64 key.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	/// <summary>
	/// Настройки звонка на телефон
	/// </summary>
	[Table(TableName)]
	public class PhoneSettings
	{
		public const string TableName = "PhoneSettings";

		[Column("PhoneSettingId"), PrimaryKey, AutoIncrement]
		public Int64 PhoneSettingId { get; set; }

		[Column("Action"), NotNull]
		public int Action { get; set; }

		[Column("PhoneId"), NotNull]
		public Int64 PhoneId { get; set; }

		[Column("InputId")]
		public Int64 InputId { get; set; }

		[Column("SettingId")]
		public Int64 SettingId { get; set; }

		[Column("IsActive"), NotNull]
		public bool IsActive { get; set; }
	}
}
