/*
 * Holds the user's account data. EditAccountInformation carries the name fields that can be
 * edited, and AccountInformation adds email, phone, password, region, consent and phone-lock
 * settings.
 */
using System;
using Environment = System.Environment;

namespace obsaTec.Models
{
	public class EditAccountInformation
	{
		public string UserName { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }
	}

	public class AccountInformation : EditAccountInformation
	{
		public AccountInformation()
		{
		}

		/// <summary>
		/// Unlike the parameterless constructor, this one defaults IsSecuredByPhonePassword and
		/// IsAgree to true and presets PhonePassword. Neither constructor sets PhoneNumber,
		/// IsUserRemembered or SelectedSim, so they stay null, false and 0.
		/// </summary>
		public AccountInformation(string email = "", string firstName = "", string lastName = "", string password = "", string userName = "", string phonePassword = "0000", bool isSecuredByPhonePassword = true, string region = "", bool isAgree = true) : base()
		{
			Email = email;
			FirstName = firstName;
			LastName = lastName;
			Password = password;
			UserName = userName;
			PhonePassword = phonePassword;
			IsSecuredByPhonePassword = isSecuredByPhonePassword;
			Region = region;
			IsAgree = isAgree;
		}

		public string Email { get; set; }

		public string PhoneNumber { get; set; }

		public string Password { get; set; }

		public string Region { get; set; }

		public bool IsAgree { get; set; }

		public bool IsSecuredByPhonePassword { get; set; }

		public string PhonePassword { get; set; }

		public bool IsUserRemembered { get; set; }

		/// <summary>
		/// Defaults to 0 when no value is assigned.
		/// </summary>
		public int SelectedSim { get; set; }
	}
}
