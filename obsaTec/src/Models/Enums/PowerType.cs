namespace obsaTec.Models.Enums
{
    /// <summary>
    /// Состояние включения внешнего питания
    /// 3-БП выкл.
    /// </summary>
    public enum PowerType
    {
        /// <summary>
        /// CheckState is 0, so an unset value reads as CheckState. Its number differs from
        /// SensorIsOn.
        /// </summary>
        CheckState = 0,
        On = 1,
        AKB = 2,
        Off = 3
    }
}
