/*
 * DeviceStateRes snapshot extended with the SIM balance as text.
 */
using obsaTec.Models.SocketModels;

namespace obsaTec.Models
{
    public class DeviceState : DeviceStateRes
    {
        //+
        public string SimBalance { get; set; }
    }
}
