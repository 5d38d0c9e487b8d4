/*
 * Maps one phone number at a Position within the settings set named by SettingId. PhoneId is a
 * plain column, apart from the inherited Id key.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	[Table(TableName)]
	public class Phones : BaseDataBaseModel
	{
		public const string TableName = "Phones";

		[Column("PhoneId")]
		public Int64 PhoneId { get; set; }

		[Column("Position"), NotNull]
		public int Position { get; set; }

		[Column("PhoneNumber"), NotNull]
		public string PhoneNumber { get; set; }

		[Column("SettingId"), NotNull]
		public Int64 SettingId { get; set; }
	}
}
