/*
 * Device settings as read from the socket, with the same field set as DeviceSettings. Every
 * property is marked DisallowNull. A field may be absent from the JSON and keep its default (0 or
 * false), but an explicit null for any of them makes Newtonsoft throw a
 * JsonSerializationException. DeviceEditSettingsReq6 derives from this class, so the same fields
 * go back out with a DeviceId added.
 */
using Newtonsoft.Json;
using obsaTec.Models.Enums;

namespace obsaTec.Models.SocketModels
{
    /// <summary>
    /// Internal, so only this assembly can read or build these settings.
    /// </summary>
    internal class DeviceSettingsRes6
    {
        /// <summary>
        /// An absent StateLevel stays at the DeviceStateLevel zero value. The delays that follow
        /// are long, wider than the int delays in InputSettings, and the doc comments leave their
        /// unit uncertain.
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public DeviceStateLevel StateLevel { get; set; }
        
        /// <summary>
        ///  + SECONDS?
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public long ArmDelay { get; set; }
        
        /// <summary>
        /// + seconds?
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public long DisarmDelay { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool SendSmsArm { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool SendSmsDisarm { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool Sound { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool PowerControl { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool ExternalIbp { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool AddTimeToSms { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool TurnOnMicrophone { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool SendSmsState { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool AlarmSendSms { get; set; }

        /// <summary>
        /// AlarmCall is the only property without a doc comment, but it carries the same
        /// DisallowNull rule as the rest.
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool AlarmCall { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public bool SendSmsToAll { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public int OutputArmNumber { get; set; }

        /// <summary>
        /// +
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public Indicator Indicator { get; set; }
    }
}
