/*
 * Maps one row of the Settings9 SQLite table through sqlite-net attributes. Each property becomes
 * the column named in its Column attribute. The row holds an email and password, a Mode enum, many
 * on/off flags, and parallel Arm and Disarm groups with photo counts and video times, and it ends
 * with UpdatedOn and DeviceId.
 */
using SQLite;
using obsaTec.Models.Enums;
using System;

namespace obsaTec.Database.Models
{
    [Table("Settings9")]
    public class Settings9
    {
        /// <summary>
        /// Repeats the Table attribute's name so queries can refer to it in code; change both
        /// strings together, or raw SQL and the mapping would point at different tables.
        /// </summary>
        public const string TableName = "Settings9";

        /// <summary>
        /// New objects hold zero here, and sqlite-net writes the generated row id back into this
        /// property after Insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        [Column("SettingId")]
        public long SettingId { get; set; }

        /// <summary>
        /// Email and Password are the only reference-type columns, so their NotNull is what makes
        /// sqlite-net reject an insert with either left null.
        /// </summary>
        [Column("Email"), NotNull]
        public string Email { get; set; }

        [Column("Password"), NotNull]
        public string Password { get; set; }

        /// <summary>
        /// By default sqlite-net stores an enum as its integer value, so reordering
        /// DeviceStateLevel members changes how stored rows read back.
        /// </summary>
        [Column("Mode"), NotNull]
        public DeviceStateLevel Mode { get; set; }

        [Column("IsUsePasswordInSms")]
        public bool IsUsePasswordInSms { get; set; }

        [Column("IsSendSmsDuringCall")]
        public bool IsSendSmsDuringCall { get; set; }

        [Column("IsTurnOnMicrophoneDuringCall")]
        public bool IsTurnOnMicrophoneDuringCall { get; set; }

        [Column("IsSendPhotoDuringCall")]
        public bool IsSendPhotoDuringCall { get; set; }

        [Column("IsSendPhotoToEmailDuringCall")]
        public bool IsSendPhotoToEmailDuringCall { get; set; }

        [Column("IsPlaySoundSignal")]
        public bool IsPlaySoundSignal { get; set; }

        [Column("IsControlPower")]
        public bool IsControlPower { get; set; }

        [Column("IsLifeControlSignal")]
        public bool IsLifeControlSignal { get; set; }

        [Column("IsExternalNotifier")]
        public bool IsExternalNotifier { get; set; }

        [Column("IsLightDiode")]
        public bool IsLightDiode { get; set; }

        [Column("IsSendMmsToEmailArm")]
        public bool IsSendMmsToEmailArm { get; set; }

        [Column("IsSendMessageToServerArm")]
        public bool IsSendMessageToServerArm { get; set; }

        [Column("IsRecordPhotoToSdArm")]
        public bool IsRecordPhotoToSdArm { get; set; }

        [Column("PhotosAmountSdArm")]
        public int PhotosAmountSdArm { get; set; }

        [Column("IsRecordVideoToSdArm")]
        public bool IsRecordVideoToSdArm { get; set; }

        [Column("VideoTimeSdArm")]
        public int VideoTimeSdArm { get; set; }

        [Column("IsSendMmsToEmailDisarm")]
        public bool IsSendMmsToEmailDisarm { get; set; }

        [Column("IsSendMessageToServerDisarm")]
        public bool IsSendMessageToServerDisarm { get; set; }

        [Column("IsRecordPhotoToSdDisarm")]
        public bool IsRecordPhotoToSdDisarm { get; set; }

        [Column("PhotosAmountSdDisarm")]
        public int PhotosAmountSdDisarm { get; set; }

        [Column("IsRecordVideoToSdDisarm")]
        public bool IsRecordVideoToSdDisarm { get; set; }

        [Column("VideoTimeSdDisarm")]
        public int VideoTimeSdDisarm { get; set; }

        [Column("OutputArmId")]
        public long OutputArmId { get; set; }

        [Column("UpdatedOn"), NotNull]
        public DateTime UpdatedOn { get; set; }

        [Column("DeviceId"), NotNull]
        public long DeviceId { get; set; }
    }
}
