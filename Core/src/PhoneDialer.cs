/*
 * Opens the dialer with only the digits of a phone number.
 */
using System.Linq;
using Xamarin.Forms;

namespace Core
{
	public static class PhoneDialer
	{
		public static void Dial (string phone)
		{
			// For example "+1 (555) 123" becomes "tel:1555123"; a null or empty number opens
			// nothing.
			if (!string.IsNullOrEmpty(phone))
				Device.OpenUri(new System.Uri("tel:" + string.Join("",phone.ToCharArray().Where(char.IsDigit))));	
		}
	}
}
