/*
 * Empty type: deserializing into it keeps none of the JSON's fields.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    internal class DeviceEditSettingsRes6
    {
    }
}
