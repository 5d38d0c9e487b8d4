/*
 * Validates form input. Each method returns an empty string when the input is acceptable, and
 * otherwise a localized message looked up by key through TranslateCommon. Callers can show the
 * result directly and test it for emptiness. Several methods take isNessesary, which decides
 * whether empty input counts as an error or as valid. Regex checks run with a 250 ms timeout, and
 * a timeout is reported as invalid input.
 */
using Core;
using System.Linq;
using System.Text.RegularExpressions;

namespace obsaTec.Helpers
{
	public static class ValidateHelper
	{
		/// <summary>
		/// Accepts either a quoted local part or a dotted run of allowed characters before the @.
		/// The domain must be a bracketed dotted IPv4 form or labels ending in a 2–24 character
		/// alphanumeric top-level part.
		/// </summary>
		const string EMAIL_PATTERN = @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$";
		/// <summary>
		/// Allows only Latin letters, Cyrillic letters (including ё/Ё) and spaces.
		/// </summary>
		const string ALPHA_PATTERN = "^[a-zA-Zа-яА-ЯёЁ ][a-zA-Zа-яА-ЯёЁ ]*$";

		public static string ValidatePhone(string phone, bool isNessesary = false)
		{
			// A bare "+" or "+7" is treated as an empty field, because it is only the prefix of a
			// number.
			if (string.IsNullOrWhiteSpace(phone) || phone == "+" || phone == "+7")
			{
				if (isNessesary)
					return TranslateCommon.GetString("EmptyField");
				else
					return "";
			}

			// Dashes and spaces are removed before counting. For example, "+7 912-345 67" becomes
			// "+791234567", which has 10 characters and passes.
			phone = phone.Trim().Replace("-", "");
			phone = phone.Trim().Replace(" ", "");
			// '+' is allowed at any position, not only at the start. For example, "12a45" fails
			// here with RegisterDigitsError.
			var isWrongDigits = phone.ToCharArray().Any(x => !char.IsDigit(x) && x != '+');
			if (isWrongDigits)
			{
				return TranslateCommon.GetString("RegisterDigitsError");
			}

			if (phone.Length < 6)
			{
				// This only matters for input such as "+ 7". It escapes the earlier check, but
				// becomes "+7" once the space is removed, so it counts as empty when the field is
				// optional.
				if (phone == "+7" && !isNessesary)
					return "";
				else
					return TranslateCommon.GetString("ShortPhoneError");
			}
			return "";
		}

		public static string ValidateEmail(string email, bool isNessesary = false)
		{
			if (string.IsNullOrWhiteSpace(email))
			{
				if (isNessesary)
					return TranslateCommon.GetString("EmptyField");
				else
					return "";
			}

			try
			{
				email = email.Trim();
				// Trimming first lets addresses with surrounding spaces pass. Matching ignores
				// case, so upper-case letters are accepted even though the pattern lists only
				// lower-case ones.
				var result = Regex.IsMatch(email, EMAIL_PATTERN, RegexOptions.IgnoreCase, System.TimeSpan.FromMilliseconds(250));

				if (result)
					return "";
			}
			catch (RegexMatchTimeoutException)
			{
				return TranslateCommon.GetString("RegisterErrorEmail");
			}

			return TranslateCommon.GetString("RegisterErrorEmail");
		}

		public static string ValidatePassword(string password, bool isNessesary = true)
		{
			if (string.IsNullOrEmpty(password))
			{
				if (isNessesary)
					return TranslateCommon.GetString("EmptyField");
				else
					return "";
			}
			else
			{
				// The length check runs after trimming. For example, "   " is not null or empty,
				// trims to length 0, and gets the length error rather than EmptyField.
				password = password.Trim();
				if (password.Length < 6)
				{
					return TranslateCommon.GetString("RegisterPasswordLength");
				}
			}
			return "";
		}

		/// <summary>
		/// Checks only that a confirmation was entered. It does not compare it with the password.
		/// </summary>
		public static string ValidateConfirmPassword(string confirmPassword, bool isNessesary = true)
		{
			if (string.IsNullOrEmpty(confirmPassword))
			{
				if (isNessesary)
					return TranslateCommon.GetString("EmptyField");
				else
					return "";
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Empty or whitespace-only text counts as valid. A non-empty result means the text
		/// contains something other than letters and spaces.
		/// </summary>
		public static string IsAlpha(string text)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return "";
			}

			try
			{
				var result = Regex.IsMatch(
					text,
					ALPHA_PATTERN,
					RegexOptions.IgnoreCase,
					System.TimeSpan.FromMilliseconds(250));

				if (result)
					return "";
				else
					return TranslateCommon.GetString("RegisterLettersError");
			}
			catch (RegexMatchTimeoutException)
			{
				return TranslateCommon.GetString("RegisterLettersError");
			}
		}

		public static string ValidateIMEI(string enteredCode)
		{
			string errEnter = "";
			if (string.IsNullOrEmpty(enteredCode))
			{
				errEnter = TranslateCommon.GetString("BalanceIMEIError");
				return errEnter;
			}
			else
			{
				// Only the length is checked, and 15 is the minimum. Longer codes and non-digit
				// characters are accepted here.
				if (!string.IsNullOrEmpty(enteredCode) && enteredCode.Length < 15)
				{
					errEnter = TranslateCommon.GetString("ShortIMEIError");
					return errEnter;
				}
			}

			return errEnter;
		}

		public static string ValidateDevicePassword(string enteredPassword)
		{
			string errEnter = "";
			if (string.IsNullOrEmpty(enteredPassword))
			{
				errEnter = TranslateCommon.GetString("BlancDevicePasswordError");
				return errEnter;
			}
			return errEnter;
		}

		public static string ValidateUserLogin(string enteredLogin)
		{
			// Treats "+" and "+7" as empty, in the same way as ValidatePhone.
			if (string.IsNullOrEmpty(enteredLogin) || enteredLogin == "+" || enteredLogin == "+7")
				return TranslateCommon.GetString("EmptyField");
			return "";
		}

		public static string ValidateUserPassword(string enteredPassword)
		{
			if (string.IsNullOrEmpty(enteredPassword))
				return TranslateCommon.GetString("EmptyField");
			return "";
		}

		public static string ValidateBalanceCode(string code)
		{
			if (string.IsNullOrEmpty(code))
				return TranslateCommon.GetString("EmptyField");
			return "";
		}

		public static string ValidateRegion(string region)
		{
			if (string.IsNullOrEmpty(region))
				return TranslateCommon.GetString("EmptyField");
			return "";
		}
	}
}
