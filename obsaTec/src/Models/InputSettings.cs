using System;
using System.Collections.Generic;

namespace obsaTec.Models
{
    /// <summary>
    /// Full settings of one input. The phone lists are expected to line up with the unit's stored
    /// phone positions, so index i refers to the same phone in each list.
    /// </summary>
    public class InputSettings : InputState
    {
        /// <summary>
        /// + list of strings (phones, gmail)
        /// maxCount 10
        /// </summary>
        public List<string> SensorCodes { get; set; }

        /// <summary>
        /// + In seconds
        /// </summary>
        public int ArmDelay { get; set; }

        /// <summary>
        /// + In seconds
        /// </summary>
        public int DisarmDelay { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public bool IsAutoArm { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public List<bool> SendSmsDuringAlarmPhones { get; set; }

        /// <summary>
        /// One flag per phone: whether it gets an MMS on an alarm.
        /// </summary>
        public List<bool> SendMmsDuringAlarmPhones { get; set; }
        
        /// <summary>
        /// +
        /// Отсылать МмМ в тревогу на данный емаил
        /// </summary>
        public bool IsSendMmsToEmail { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public List<bool> VoiceCallPhones { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public bool IsUseRecordDuringCall { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public bool IsOnRecordDuringAlarm { get; set; }

        /// <summary>
        /// +
        /// </summary>
        public bool IsVideoCallOn { get; set; }

        /// <summary>
        /// isServerOn
        /// </summary>
        public bool IsSendAlarmToServer { get; set; }

        /// <summary>
        /// When on, falls back to SMS if the alarm cannot reach the server.
        /// </summary>
        public bool IsSendSmsIfServerUnavailable { get; set; }

        /// <summary>
        /// +
        /// список номеров и их последовательность для отправки смс если не удалась отправка на сервер
        /// </summary>
        public List<bool> SendSmsIfServerUnavailablePhones { get; set; }

        /// <summary>
        /// PhotosAmountSd counts the photos to take when this is on.
        /// </summary>
        public bool IsRecordPhotoToSd { get; set; }

        public int PhotosAmountSd { get; set; }

        /// <summary>
        /// --1
        /// </summary>
        public bool IsRecordVideoToSd { get; set; }

        /// <summary>
        /// --1
        /// </summary>
        public long VideoSd { get; set; }

        /// <summary>
        /// Null when the settings have not been saved yet.
        /// </summary>
        public DateTime? UpdatedOn { get; set; }
    }
}
