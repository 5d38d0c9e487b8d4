/*
 * Temperature read request holding only DeviceId and the required sensor Number.
 */
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class GetTemperature : SensorBaseReq
    {
    }
}
