/*
 * Full device snapshot read from the socket: armed flag, per-channel state lists, power and
 * network values, and power source names. Every property is DisallowNull, so an absent field keeps
 * its default but an explicit null throws on read. DeviceState extends this class with the SIM
 * balance.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    public class DeviceStateRes
    {
        [JsonProperty(Required = Required.DisallowNull)]
        public bool IsArmed { get; set; }

        /// <summary>
        /// The three lists reuse the InputState, OutputState and SensorState models. When absent
        /// from the JSON, they stay null.
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public List<InputState> InputsStates { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public List<OutputState> OutputsStates { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public List<SensorState> SensorStates { get; set; }

        /// <summary>
        /// PowerStateOn, NetworkType and NetworkSignalLevel are plain ints, and no range is checked
        /// here.
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public int PowerStateOn { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public int NetworkType { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public int NetworkSignalLevel { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public string PowerOnName { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public string PowerAkbName { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public string PowerOffName { get; set; }

        [JsonProperty(Required = Required.DisallowNull)]
        public bool IsPowerMain { get; set; }
    }
}
