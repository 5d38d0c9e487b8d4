/*
 * Typed wrappers over BaseApiResponse that fix the type of Data. ErrorResponse keeps Data as
 * object so CheckResponse can accept either a list or a single value.
 */
namespace obsaTec.Models
{
    public class AccountInformationResponse : Core.BaseApiResponse
    {
        public AccountInformation Data { get; set; }
    }

    public class DeviceRegistrationResponse : Core.BaseApiResponse
    {
        public CreateDeviceModel Data { get; set; }
    }

    public class ErrorResponse:Core.BaseApiResponse
    {
        public object Data { get; set; }
    }
}
