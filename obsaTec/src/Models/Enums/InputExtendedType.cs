namespace obsaTec.Models.Enums
{
    /// <summary>
    /// Определяем тип подключения датчика к контролю 24
    /// </summary>
    public enum InputExtendedType
    {
        /// <summary>
        /// Implicit values run from 1 to PulseCounter = 6. A member inserted in the middle shifts
        /// every later one.
        /// </summary>
        NormalClosed = 1,
        NormalOpen,
        NcWithResistor,
        /// <summary>
        /// аналоговый вход
        /// </summary>
        AnalogInput,
        TwoWireSensor,
        PulseCounter
    }
}
