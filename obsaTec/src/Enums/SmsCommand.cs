/*
 * Command codes with explicit values 0 to 15; Default is 0, so an unset field of this type reads
 * as Default.
 */
namespace obsaTec.Enums
{
    public enum SmsCommand
    {
        Default = 0,
        GetDeviceState = 1,
        TurnGuardOn = 2,
        TurnGuardOff = 3,
        Balance = 4,
        ExitAction = 5,
        GetTemperatureAction = 6,
        SetTemperatureAction = 7,
        WiredInput = 8,
        UnwiredInput = 9,
        TurnSensor = 10,   // охранный шлейф
        Control24 = 11,
        UnwiredControl24 = 12,
        ChangePhone = 13,
        AddPhone = 14,
        GeneralSettings = 15
    }
}
