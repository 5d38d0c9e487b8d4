/*
 * Error codes numbered from 1, so EmptyPassword has value 5.
 */
namespace obsaTec.Enums
{
    public enum ErrorCode
    {
        EmptyImei = 1,
        ImeiNotFull,
        ImeiRepeat,
        DeviceNameRepeat,
        EmptyPassword,
       
    }
}
