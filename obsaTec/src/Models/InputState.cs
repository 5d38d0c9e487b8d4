/*
 * Input channel state: BaseSensorState plus an InputType flag, an extended type, names for the
 * normal and alarm states, and the IsControl24On flag. InputSettings builds on it.
 */
using obsaTec.Models.Enums;

namespace obsaTec.Models
{
    public class InputState : BaseSensorState
    {
        public bool InputType { get; set; }

        public InputExtendedType Type { get; set; }

        public string NormStateName { get; set; }

        public string AlarmStateName { get; set; }

        public bool IsControl24On { get; set; }
    }
}
