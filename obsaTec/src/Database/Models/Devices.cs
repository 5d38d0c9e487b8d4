/*
 * Maps one row of the Devices table: a device's SIM numbers and balance codes, power, network and
 * armed state, SIP values, and the control number and password. The row is tied to a user by
 * UserId. The constructor sets CreatedOn and UpdatedOn to local time, so both are filled before
 * insert.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	[Table(TableName)]
	public class Devices : BaseDataBaseModel
	{
		public const string TableName = "Devices";

		#region Constructors

		public Devices()
		{
			CreatedOn = DateTime.Now;
			UpdatedOn = DateTime.Now;
		}

		#endregion

		/// <summary>
		/// DeviceId is a plain column, separate from the inherited Id key, and it defaults to 1.
		/// Inputs, Outputs and OutputAlarms keep their DeviceId as a 64-bit value, while this
		/// column is an int.
		/// </summary>
		[Column("DeviceId"), Default(true, 1)]
		public int DeviceId { get; set; }

		[Column("DeviceType"), NotNull, Default(true, 0)]
		public int DeviceType { get; set; }

		[Column("Name"), NotNull, Default(true, "")]
		public string Name { get; set; }

		[Column("MainSim"), NotNull, Default(true, "")]
		public string MainSim { get; set; }

		[Column("AdditionalSim")]
		public string AdditionalSim { get; set; }

		[Column("MainBalanceCode"), NotNull, Default(true, "")]
		public string MainBalanceCode { get; set; }

		[Column("AdditionalBalanceCode")]
		public string AdditionalBalanceCode { get; set; }
        
		[Column("IsMain"), NotNull, Default(true, false)]
		public bool IsMain { get; set; }

		[Column("IsSms"), NotNull]
		public bool IsSms { get; set; }

		[Column("IsArmed"), NotNull]
		public bool IsArmed { get; set; }

		[Column("PowerStateOn"), NotNull]
		public int PowerStateOn { get; set; }

		/// <summary>
		/// Here the C# names differ from the stored names: PowerOnName is stored as PowerName,
		/// PowerAkbName as PowerAkb and PowerOffName as PowerOff. Raw SQL against this table has to
		/// use the column names.
		/// </summary>
		[Column("PowerName")]
		public string PowerOnName { get; set; }

		[Column("PowerAkb")]
		public string PowerAkbName { get; set; }

		[Column("PowerOff")]
		public string PowerOffName { get; set; }

		[Column("NetworkType")]
		public int NetworkType { get; set; }

		[Column("NetworkSignalLevel")]
		public int NetworkSignalLevel { get; set; }

		[Column("IsDeleted")]
		public bool IsDeleted { get; set; }

		[Column("SipNumber")]
		public string SipNumber { get; set; }

		[Column("SipPassword")]
		public string SipPassword { get; set; }

		[Column("CreatedOn"), NotNull]
		public DateTime CreatedOn { get; set; }

		[Column("UpdatedOn")]
		public DateTime UpdatedOn { get; set; }

		[Column("UserId")]
		public Int64 UserId { get; set; }

		[Column("SimBalance")]
		public string SimBalance { get; set; }

		#region Control

		/// <summary>
		/// Уникальный номер
		/// </summary>
		[Column("Number"), NotNull, Default(true, "")]
		public string Number { get; set; }

		/// <summary>
		/// Пароль на управление
		/// </summary>
		[Column("Password"), NotNull, Default(true, "")]
		public string Password { get; set; }

		[Column("IsSecuredByPassword")]
		public bool IsSecuredByPassword { get; set; }

		[Column("IsPowerMain"), NotNull]
		public bool IsPowerMain { get; set; }

		[Column("IsAproved")]
		public bool IsAproved { get; set; }

		#endregion
	}
}
