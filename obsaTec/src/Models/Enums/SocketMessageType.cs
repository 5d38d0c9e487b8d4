namespace obsaTec.Models.Enums
{
    /// <summary>
    /// The underlying type is byte, so every value must stay within 0 to 255.
    /// </summary>
    public enum SocketMessageType : byte
    {
        /// <summary>
        /// The implicit values run in order: Disconnect is 2 and Alarm is 15.
        /// </summary>
        Authorization = 1,
        Disconnect, // закрытие соединения  если подключился второй пользователь
        GetDeviceState,
        Arm,
        GetSimBalance,
        InputOn,
        TempSensorOn,   // термодатчик
        Control24On,
        OutputOn,
        GetTemperature, // термодатчика
        SetTemperature, // термодатчика
        UpdatePhoneNumber, // обновить телефонные номера
        GetSettings6, // получить настройки 6-кнопочного устройства
        SetSettings6, // сохранить настройки 6-кнопочного устройства
        Alarm, // вход на тревогу
        /// <summary>
        /// Pinned to 20, so 16 to 19 are unused. Later members count on from here, up to Error at
        /// 36, and inserting one shifts them all.
        /// </summary>
        GetInputSettings = 20,       //  настройки входа 
        SetInputSettings,        //  сохранить настройки входа 
        GetTempSensorSettings,  // настройки термодатчика
        SetTempSensorSettings,  // сохранить настройки термодатчика
        GetTempSensorSchedule,      // получить созданное расписание
        SetTempSensorSchedule,      // создать новое расписание
        GetTempSensorDaySchedule,   // получить новое расписание
        SetTempSensorDaySchedule,   // создать новое расписание
        GetOutputSettings,      // настройки выхода постоянного включения
        SetOutputSettings,
        GetOutputDaySchedule,
        SetOutputDaySchedule,
        GetSettings9, // получить настройки 9-кнопочного устройства
        SetSettings9, // сохранить настройки 9-кнопочного устройства
        GetPhoto,
        GetVideo,
        Error,
    }
}
