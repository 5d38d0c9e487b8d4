/*
 * Declares a parameterless getter that returns a device identifier as a string.
 */
namespace Core
{
    public interface IDeviceId
    {
        string Get();
    }
}
