/*
 * Editable device settings with the same property names and types as DeviceSettingsRes6. It lacks
 * the DisallowNull attributes that class puts on every property, so no required check applies when
 * this class is read.
 */
using obsaTec.Models.Enums;

namespace obsaTec.Models
{
    public class DeviceSettings
    {
	    /// <summary>
	    /// A DeviceStateLevel enum; when it is never set, it holds the enum's zero value.
	    /// </summary>
	    public DeviceStateLevel StateLevel { get; set; }
        
        /// <summary>
        ///  + seconds
        /// </summary>
	    public long ArmDelay { get; set; }
        
        /// <summary>
        /// + seconds
        /// </summary>
		public long DisarmDelay { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool SendSmsArm { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool SendSmsDisarm { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool Sound { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool PowerControl { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool ExternalIbp { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool AddTimeToSms { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool TurnOnMicrophone { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool SendSmsState { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool AlarmSendSms { get; set; }
        
		/// <summary>
		/// The only flag in this class without a doc comment. It sits between the alarm-SMS flag
		/// and the send-to-all flag, in the same order as in DeviceSettingsRes6.
		/// </summary>
		public bool AlarmCall { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public bool SendSmsToAll { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public int OutputArmNumber { get; set; }
        
        /// <summary>
        /// +
        /// </summary>
		public Indicator Indicator { get; set; }
    }
}
