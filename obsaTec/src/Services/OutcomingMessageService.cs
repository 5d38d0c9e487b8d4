/*
 * Builds the short command strings that are sent to the device by SMS. Almost every method only
 * joins fixed letters with its arguments. ExitAction also reads the main device's type from the
 * database, and GetBalance uses a code held on App. None of the methods sends anything or keeps
 * state.
 */
using obsaTec.Models.Enums;

using System;

namespace obsaTec.Services
{
    public class OutcomingMessageService
    {
        public string GetObjectState()
        {
            return "S";
        }

        public string TurnGuardOn()
        {
            return "O1";
        }

        public string TurnGuardOff()
        {
            return "O0";
        }

        /// <summary>
        /// Example: exit 2, on, 30 seconds gives "V2=T30". Exit 8, off, on a device of type 1 gives
        /// "V4=0". A nonzero duration replaces the "1" only when isOn is true.
        /// </summary>
        public string ExitAction(int exitNumber, bool isOn, int onInSeconds = 0)
        {
            // On type 1 devices, relays 7 and 8 are remapped to 3 and 4. These are the numbers
            // ParseObjectState gives to relays 1 and 2.
            if (Database.DataHelper.Instance.GetMainDevice().DeviceType == 1)
            {
                if (exitNumber == 7)
                    exitNumber = 3;
                else if (exitNumber == 8)
                    exitNumber = 4;
            }

            string command = "V" + exitNumber + "=";
            if (isOn)
            {
                if (onInSeconds != 0)
                {
                    string numToString = onInSeconds.ToString();
                    command = command + "T" + numToString;
                    return command;
                }
                command += "1";
            }
            else command += "0";
            return command;
        }

        public string TemperatureActions(int sensorNumber, int temperature)
        {
            string command = "T" + sensorNumber + "=";
            // Only positive values get an explicit '+'. A negative number adds its own '-'. For
            // sensor 1: 20 gives "T1=+20", -5 gives "T1=-5", and 0 gives "T1=0".
            if (temperature > 0)
            {
                command += "+";
            }
            command += temperature;
            return command;
        }

        public string GetTemperature()
        {
            return "T?";
        }

        /// <summary>
        /// Example: (3, true) gives "E31". OnOffUnwiredInput(2, false) gives "ER20", and
        /// OnOffTemperatureSensor(1, true) gives "P11". Numbers are written in decimal right before
        /// the state digit.
        /// </summary>
        public string OnOffWiredInput(int inputNumber, bool setOn)
        {
            string command = "E";
            command += inputNumber;
            if (setOn)
                command += "1";
            else
                command += "0";

            return command;
        }

        public string OnOffUnwiredInput(int inputNumber, bool setOn)
        {
            string command = "ER";

            command += inputNumber;

            if (setOn)
                command += "1";
            else
                command += "0";

            return command;
        }

        public string OnOffTemperatureSensor(int sensorNumber, bool setOn)
        {
            string command = "P";

            command += sensorNumber;

            if (setOn)
                command += "1";
            else
                command += "0";

            return command;
        }

        /// <summary>
        /// The array needs at least four entries, or indexing throws; any entries after the fourth
        /// are ignored. For example, {true,false,false,true} gives "H1001". SetUnwired24 works the
        /// same way with six entries after "HR".
        /// </summary>
        public string Set24(bool[] InputsStateIsOn)
        {
            return "H" + Convert.ToInt32(InputsStateIsOn[0]) + Convert.ToInt32(InputsStateIsOn[1]) + Convert.ToInt32(InputsStateIsOn[2]) + Convert.ToInt32(InputsStateIsOn[3]);
        }

        public string SetUnwired24(bool[] UnwiredInputsStateIsOn)
        {
            return "HR" + Convert.ToInt32(UnwiredInputsStateIsOn[0]) + Convert.ToInt32(UnwiredInputsStateIsOn[1]) + Convert.ToInt32(UnwiredInputsStateIsOn[2]) + Convert.ToInt32(UnwiredInputsStateIsOn[3]) + Convert.ToInt32(UnwiredInputsStateIsOn[4]) + Convert.ToInt32(UnwiredInputsStateIsOn[5]);
        }

        public string SetBaseParameters(DeviceStateLevel stateLevel, bool sendSMSWhenGuardOn, bool sendSMSWhenGuardOff, bool soundGuardOnOff,
            bool controlPower, bool useOutsideIBP, bool addTimeToSMS, bool micONWhenCall, bool sendSMSWhenCall, int exitTurnOn, bool sendSMSOnAlarm,
            bool callIfAlarm, int indicatorType, bool sendSMSOnAllNumbers)
        {
            // Because the first operand is a string, every term is appended left to right. Each
            // bool becomes one digit. stateLevel, exitTurnOn and indicatorType are written as
            // decimal numbers, so a value with more than one digit moves every field after it.
            return "X" + (int)stateLevel +
                Convert.ToInt32(sendSMSWhenGuardOn) +
                Convert.ToInt32(sendSMSWhenGuardOff) +
                Convert.ToInt32(soundGuardOnOff) +
                Convert.ToInt32(controlPower) +
                Convert.ToInt32(useOutsideIBP) +
                Convert.ToInt32(addTimeToSMS) +
                Convert.ToInt32(micONWhenCall) +
                Convert.ToInt32(sendSMSWhenCall) +
                exitTurnOn +
                Convert.ToInt32(sendSMSOnAlarm) +
                Convert.ToInt32(callIfAlarm) +
                indicatorType +
                Convert.ToInt32(sendSMSOnAllNumbers);
        }

        public string GetBalance()
        {
            return "B" + App.PhoneBalanceCodeNumber;
        }

        public string AddPhone(int position, string number)
        {
            // Only one leading '+' is dropped. For example, (2, "+123") gives "W2N123". An empty
            // number makes number[0] throw.
            string command = "W" + position + "N";
            if (number[0] == '+')
            {
                number = number.Substring(1);
            }
            return command + number;
        }
    }
}
