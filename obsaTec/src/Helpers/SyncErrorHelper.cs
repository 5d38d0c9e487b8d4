/*
 * Maps a numeric sync result to a user-facing error message by casting it to ErrorCode. Zero, and
 * any code without a case, yields an empty string, which callers can read as "no message to show".
 */
using Core;
using obsaTec.Enums;

namespace obsaTec.Helpers
{
	public static class SyncErrorHelper
	{
		public static string GetErrorText(int parseResult)
		{
			if (parseResult != 0)
			{
				// The cast never fails. A value with no matching enum member simply falls through
				// the switch to the empty result.
				var parseErr = (ErrorCode)parseResult;
				switch (parseErr)
				{
					case ErrorCode.DeviceNameRepeat: return "Device with such name already exists.";
					case ErrorCode.EmptyImei: return "Device has no IMEI code.";
					case ErrorCode.EmptyPassword: return "Device has no password.";
					case ErrorCode.ImeiNotFull: return "IMEI is too short.";
					case ErrorCode.ImeiRepeat: return "Device with such IMEI code already exists.";
				}
			}

			return "";
		}
	}
}
