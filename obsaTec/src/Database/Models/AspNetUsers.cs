/*
 * Describes one row of the AspNetUsers SQLite table, mapped by column attributes, with the
 * auto-increment Id key inherited from BaseDataBaseModel. The row holds login data (user name,
 * email, password and password hash), name parts, region, the phone-lock settings and SIP values,
 * plus active, deleted and agreement flags. The constructor stamps CreatedOn and ChangedOn with
 * local time, so both NotNull timestamps hold a value before the row is inserted.
 */
using System;
using SQLite;

namespace obsaTec.Database.Models
{
	[Table(TableName)]
	public class AspNetUsers : BaseDataBaseModel
	{
		public const string TableName = "AspNetUsers";

		/// <summary>
		/// The two stamps come from separate DateTime.Now calls, so they can differ by a few ticks.
		/// Nothing in this class updates ChangedOn after construction.
		/// </summary>
		public AspNetUsers()
		{
			CreatedOn = DateTime.Now;
			ChangedOn = DateTime.Now;
		}

		[Column("Password"), Default(true, "")]
		public string Password { get; set; }

		[Column("IsUserRemembered"), Default(true, false)]
		public bool IsUserRemembered { get; set; }

		[Column("RegionId")]
		public int RegionId { get; set; }

		[Column("IsSecuredByPhonePassword"), Default(true, false)]
		public bool IsSecuredByPhonePassword { get; set; }

		[Column("PhonePassword"), Default(true, "0000")]
		public string PhonePassword { get; set; }

		[Column("LastName"), Default(true, "")]
		public string LastName { get; set; }

		[Column("FirstName"), Default(true, "")]
		public string FirstName { get; set; }

		[Column("CreatedOn"), NotNull]
		public DateTime CreatedOn { get; set; }

		[Column("ChangedOn"), NotNull]
		public DateTime ChangedOn { get; set; }

		/// <summary>
		/// DeletedOn is a non-nullable DateTime that the constructor leaves alone, so a new
		/// instance starts at DateTime.MinValue rather than null.
		/// </summary>
		[Column("DeletedOn")]
		public DateTime DeletedOn { get; set; }

		[Column("Email"), Default(true, "")]
		public string Email { get; set; }

		[Column("PasswordHash"), Default(true, "")]
		public string PasswordHash { get; set; }

		[Column("PhoneNumber"), NotNull, Default(true, "")]
		public string PhoneNumber { get; set; }

		[Column("UserName"), NotNull, Default(true, "")]
		public string UserName { get; set; }

		[Column("Region"), NotNull, Default(true, "")]
		public string Region { get; set; }

		[Column("IsAgree"), NotNull, Default(true, false)]
		public bool IsAgree { get; set; }

		[Column("IsActive"), NotNull, Default(true, false)]
		public bool IsActive { get; set; }

		[Column("IsDeleted"), NotNull, Default(true, false)]
		public bool IsDeleted { get; set; }

		[Column("MiddleName"), Default(true, "")]
		public string MiddleName { get; set; }

		[Column("SipNumber"), Default(true, false)]
		public bool SipNumber { get; set; }

		[Column("SipPassword"), Default(true, "")]
		public string SipPassword { get; set; }

		[Column("SelectedSim")]
		public int SelectedSim { get; set; }
	}
}
