/*
 * Turns reply SMS texts from the device into model objects, with one method for each kind of
 * reply. No method keeps state: each one works only on the string it is given, so the methods can
 * be called in any order. Fields are found by fixed character positions, prefixes and substrings.
 * A failed number parse leaves the value at 0 or the property default. Input that lacks the
 * expected separator or is too short makes Substring or indexing throw, so no partial result comes
 * back in that case.
 */
using obsaTec.Models;
using obsaTec.Models.Enums;

using System;
using System.Collections.Generic;

namespace obsaTec.Services
{
    public class IncomingMessageService
    {
        /// <summary>
        /// Builds a full DeviceState from a status reply, one line at a time. Each line goes to the
        /// first branch whose test matches it. Lines that match no branch are dropped, and so are
        /// "TR…" lines and the exact line "Вскрытие".
        /// </summary>
        public DeviceState ParseObjectState(string sms)
        {
            //ret : Охрана=(0/1) \n ВХ-xxx-yyy \n Вых(1-4)=(0/1) \n Реле(1-2)=(0/1) \n Пит="ВЫКЛ/ ОК/ ПАДЕН." \n GSM=xx%, \n Tx = xx

            var splittedTexts = sms.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

            // The three lists are created before the loop so that later code gets empty lists, not
            // null, when the reply has no lines of that kind.
            DeviceState deviceState = new DeviceState();
            deviceState.InputsStates = new List<InputState>();
            deviceState.OutputsStates = new List<OutputState>();
            deviceState.SensorStates = new List<SensorState>();

            foreach (var item in splittedTexts)
            {
                if (item.Contains("Охрана"))
                {
                    // The armed flag is decided by the message's first line. It is true only if
                    // that line is exactly "Охрана Вкл" or "Охрана ВКЛ", whichever line triggered
                    // this branch.
                    deviceState.IsArmed = (splittedTexts[0] == ("Охрана Вкл") || splittedTexts[0] == ("Охрана ВКЛ")) ? true : false;
                }
                else if (item.Contains("ВХ-"))//ret : ВХ-abcde-fgh //a,b,... = 0/1/2
                {
                    // Example: "ВХ-10201-011" becomes "10201-011", and the '-' is at index 5. That
                    // gives wired "10201" and unwired "011". If the line has no second '-',
                    // IndexOf returns -1 and Substring throws.
                    string fixedStr = item.Replace("ВХ-", "");
                    int split = fixedStr.IndexOf('-');
                    string wiredInputsStr = fixedStr.Substring(0, split);
                    string unwiredInputsStr = fixedStr.Substring(split + 1);

                    int inputNum = 1;
                    // Each character is one wired input, numbered from 1. '1' gives On, '0' gives
                    // Off, and any other character gives Alarm. For "10201" this yields On, Off,
                    // Alarm, Off, On.
                    foreach (var inputIsOn in wiredInputsStr)
                    {
                        if (inputIsOn == '1')
                            deviceState.InputsStates.Add(new InputState { Number = inputNum, InputType = true, IsOn = SensorIsOn.On });
                        else if (inputIsOn == '0')
                            deviceState.InputsStates.Add(new InputState { Number = inputNum, InputType = true, IsOn = SensorIsOn.Off });
                        else deviceState.InputsStates.Add(new InputState { Number = inputNum, InputType = true, IsOn = SensorIsOn.Alarm });
                        inputNum++;
                    }

                    // Unwired inputs start again at number 1 and go into the same list with
                    // InputType false. Number and InputType together tell an entry apart.
                    inputNum = 1;
                    foreach (var inputIsOn in unwiredInputsStr)
                    {
                        if (inputIsOn == '1')
                            deviceState.InputsStates.Add(new InputState { Number = inputNum, IsOn = SensorIsOn.On, InputType = false });
                        else if (inputIsOn == '0')
                            deviceState.InputsStates.Add(new InputState { Number = inputNum, InputType = false, IsOn = SensorIsOn.Off });
                        else deviceState.InputsStates.Add(new InputState { Number = inputNum, InputType = false, IsOn = SensorIsOn.Alarm });
                        inputNum++;
                    }
                }
                else if (item.StartsWith("Вых"))
                {
                    OutputState output = new OutputState();
                    short number = 0;
                    // The output number is the single character at index 3. If it is not a digit,
                    // the number stays 0.
                    Int16.TryParse(item[3].ToString(), out number);
                    output.Number = number;
                    // The state is whatever follows the first six characters. Only an exact "ON"
                    // or "ВКЛ" gives On; any other text, including other letter case, gives Off.
                    if (item.Remove(0, 6) == "ON" || item.Remove(0, 6) == "ВКЛ") output.IsOn = SensorIsOn.On;
                    else output.IsOn = SensorIsOn.Off;
                    deviceState.OutputsStates.Add(output);
                }
                else if (item.StartsWith("Реле1"))
                {
                    OutputState output = new OutputState();
                    // Relays share the outputs list under the fixed numbers 7 and 8.
                    // OutcomingMessageService.ExitAction maps these back to 3 and 4 for device
                    // type 1.
                    output.Number = 7;
                    if (item.Remove(0, 6) == "ON" || item.Remove(0, 6) == "ВКЛ") output.IsOn = SensorIsOn.On;
                    else output.IsOn = SensorIsOn.Off;
                    deviceState.OutputsStates.Add(output);
                }
                else if (item.StartsWith("Реле2"))
                {
                    OutputState output = new OutputState();
                    output.Number = 8;
                    if (item.Remove(0, 6) == "ON" || item.Remove(0, 6) == "ВКЛ") output.IsOn = SensorIsOn.On;
                    else output.IsOn = SensorIsOn.Off;
                    deviceState.OutputsStates.Add(output);
                }
                else if (item.StartsWith("T") && !item.Contains("R"))
                {
                    SensorState sensor = new SensorState();
                    var num = Int16.TryParse(item[1].ToString(), out var number);
                    sensor.Number = number;
                    // Example: "T1=25" gives sensor 1. The text after the first three characters
                    // is "25", which gives On and 25 degrees. "OFF" gives Off, "?" marks the
                    // sensor as corrupted, and an unparsable value gives On with 0 degrees.
                    string wholeDegreeString = item.Remove(0, 3);
                    if (wholeDegreeString == "OFF")
                    {
                        sensor.IsOn = SensorIsOn.Off;
                    }
                    else if (wholeDegreeString == "?")
                    {
                        sensor.IsCorrupted = true;
                    }
                    else
                    {
                        sensor.IsOn = SensorIsOn.On;
                        Int16.TryParse(wholeDegreeString, out var degree);
                        sensor.ActualDegree = degree;
                    }

                    deviceState.SensorStates.Add(sensor);
                }
                else if (item.StartsWith("TR"))
                {
                    continue;
                }
                else if (item.Contains("Пит"))
                {
                    // The power code is the text after the first space. If there is no space,
                    // IndexOf returns -1 and the whole line becomes the code. Any code other than
                    // "ОК" or "ВЫКЛ" falls into state 3.
                    int numberPoint = item.IndexOf(' ');
                    string powerCode = item.Substring(numberPoint + 1);
                    if (powerCode == "ОК")//STATE_POWER_ON             1
                    {
                        deviceState.PowerStateOn = 1;
                    }
                    else if (powerCode == "ВЫКЛ")//STATE_POWER_OFF_230  2
                    {
                        deviceState.PowerStateOn = 2;
                    }
                    else//STATE_POWER_BAT_220          3
                    {
                        deviceState.PowerStateOn = 3;
                    }
                }
                else if (item == "Вскрытие")
                {
                    continue;
                }
                else if (item.Contains("GSM"))
                {
                    // Drops the first four characters and the '%'. For example, "GSM=75%" gives
                    // "75", which parses to 75. A failed parse stores 0.
                    Int16.TryParse(item.Remove(0, 4).Replace("%", ""), out var percent);
                    deviceState.NetworkSignalLevel = percent;
                }
            }
            return deviceState;
        }

        /// <summary>
        /// Both guard checks are case-sensitive substring tests on the whole message.
        /// </summary>
        public bool ParseTurnOnGuard(string sms)
        {
            return sms.Contains("Охрана ВКЛ");
        }

        public bool ParseTurnOffGuard(string sms)
        {
            return sms.Contains("Охрана ВЫКЛ");
        }

        /// <summary>
        /// Only the on/off state is read, from the text before the first ':'. Any "=0" there gives
        /// Off and anything else gives On. The output number is left at its default, and a message
        /// without ':' makes Substring throw.
        /// </summary>
        public OutputState ExitActionResult(string sms)
        {
            //ret Vx=0/1
            int num = sms.IndexOf(':');
            string run = sms.Substring(0, num);

            var outputState = new OutputState();
            if (run.Contains("=0"))
                outputState.IsOn = SensorIsOn.Off;
            else outputState.IsOn = SensorIsOn.On;
            return outputState;
        }

        /// <summary>
        /// Example: for "T1=+20:…", the text before ':' is "T1=+20". That gives sensor number 1
        /// from index 1, and SetDegree 20 from "+20". A parsed 0 leaves either property untouched,
        /// so 0 cannot be stored as a number or a setpoint.
        /// </summary>
        public SensorState GetSensorState(string sms)
        {
            //ret: Tx:y=OFF

            int num = sms.IndexOf(':');
            string temp = sms.Substring(0, num);

            var sensorState = new SensorState();

            //number
            int.TryParse(sms[1].ToString(), out var number);
            if (number != 0)
            {
                sensorState.Number = number;
            }

            //degree
            int.TryParse(temp.Substring(3), out var degree);
            if (degree != 0)
            {
                sensorState.SetDegree = degree;
            }

            return sensorState;
        }

        /// <summary>
        /// Parses one sensor per line and returns the sensors collected so far when it stops.
        /// </summary>
        public List<SensorState> GetCurrentTemperature(string sms)
        {
            //ret: Tx:yy1= \n Tx:yy2= ...
            //ret2: Температура:  \n Tx:yy =x
            List<SensorState> sensorsState = new List<SensorState>();

            var temps = sms.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (var temp in temps)
            {
                if (String.IsNullOrEmpty(temp))
                    break;
                var sensor = new SensorState();
                int number = -1;
                // The first line whose second character is not a digit ends the whole loop, and
                // nothing after that line is parsed. A line shorter than three characters throws,
                // either here or at Substring(3).
                if (!int.TryParse(temp[1].ToString(), out number))
                {
                    break;
                }
                sensor.Number = number;

                string fixString = temp.Substring(3);
                // "ВЫКЛ" after the third character gives Off. Otherwise a '?' marks the sensor as
                // corrupted, and anything else must parse fully as the degree.
                if (temp.Substring(3).Contains("ВЫКЛ"))
                {
                    sensor.IsOn = SensorIsOn.Off;
                }
                else if (!fixString.Contains("?"))
                {
                    sensor.IsOn = SensorIsOn.On;

                    // Example: "T2=23" gives "23", which parses to 23. Text that does not parse,
                    // such as "T2=23C", ends the loop without adding this sensor.
                    if (!int.TryParse(temp.Remove(0, 3), out int degree))
                    {
                        break;
                    }
                    sensor.ActualDegree = degree;
                }
                else
                {
                    sensor.IsCorrupted = true;
                }
                sensorsState.Add(sensor);
            }

            return sensorsState;
        }

        /// <summary>
        /// Reads a single-digit input number and its state from the text before the first ':'. This
        /// layout matches the "E"/"ER" commands built by OutcomingMessageService only for input
        /// numbers 1 to 9.
        /// </summary>
        public InputState OnOffInput(string sms)
        {
            int num = sms.IndexOf(':');
            string temp = string.Empty;
            // If there is no ':', temp stays empty, and the indexing below throws.
            if (num != -1)
            {
                temp = sms.Substring(0, num);
            }

            var inputState = new InputState();

            //number

            string parse = string.Empty;

            // Example: "ER21" gives unwired input 2 with state '1', which is On. "E30" gives input
            // 3 with state '0', which is Off. On the wired path InputType is not set, so it keeps
            // its default.
            if (temp.Contains("R"))
            {
                parse = temp[2].ToString();
                int.TryParse(parse, out var router);
                inputState.Number = router;
                inputState.InputType = false;
                //status
                if (temp[3] == '1')
                {
                    inputState.IsOn = SensorIsOn.On;
                }
                else
                {
                    inputState.IsOn = SensorIsOn.Off;
                }
            }
            else
            {
                parse = temp[1].ToString();
                int.TryParse(parse, out var router);
                inputState.Number = router;

                if (temp[2] == '1')
                {
                    inputState.IsOn = SensorIsOn.On;
                }
                else
                {
                    inputState.IsOn = SensorIsOn.Off;
                }
            }

            return inputState;
        }

        /// <summary>
        /// Example: for "… 2 вкл", the text after the first space is "2 вкл". That gives sensor 2,
        /// and "вкл" in the rest gives On.
        /// </summary>
        public SensorState OnOffSensor(string sms)
        {
            // Only the first space counts. If the text after it does not start with a digit, the
            // number stays 0.
            int num = sms.IndexOf(' ');
            if (num != -1)
            {
                sms = sms.Substring(num + 1);
            }
            var sensorState = new SensorState();

            int.TryParse(sms[0].ToString(), out var router);
            sensorState.Number = router;

            sms = sms.Substring(2);
            // The test is case-sensitive: only lowercase "вкл" gives On, so "ВКЛ" or any other
            // text gives Off. A remainder shorter than two characters makes Substring(2) throw.
            if (sms.Contains("вкл"))
            {
                sensorState.IsOn = SensorIsOn.On;
            }
            else
            {
                sensorState.IsOn = SensorIsOn.Off;
            }

            return sensorState;
        }

        /// <summary>
        /// Case-sensitive substring tests that confirm the device took the 24-hour control or
        /// phone-number command.
        /// </summary>
        public bool IsControl24Set(string sms)
        {
            return sms.Contains("Контр 24 Установлен");
        }

        public bool IsPhoneAdded(string sms)
        {
            return sms.Contains("Номер записан");
        }
    }
}
