/*
 * Declares a getter for a unique device id string, separate from the IDeviceId in the Core
 * namespace.
 */
namespace Core.Services
{
    public interface IDeviceId
    {
        string GetUniqueDeviceId();
    }
}
