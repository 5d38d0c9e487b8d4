/*
 * Links an output to an input on a device, with alarm timing settings. The four behaviour
 * properties have internal setters, so only this assembly can change them.
 */
using System;
using Newtonsoft.Json;

namespace obsaTec.Models
{
    public class OutputAlarm
    {
        public int OutputId { get; set; }
        
        public int InputId { get; set; }
        
        public int DeviceId { get; set; }
        
        public bool IsOutputAlarmOn { get; internal set; }

        public TimeSpan DuringTime { get; internal set; }
        
        public bool IsOutputAlarmOnWithoutDelay { get; internal set; }

        public bool IsOutputOnAlways { get; internal set; }
	}
}
