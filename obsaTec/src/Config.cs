/*
 * Sets up the app's single configuration object and turns a chosen environment into the base URL
 * the app calls, taking the host name from a host-config object. Init creates the instance, shares
 * it with BaseConfig, sets Production and then builds the styles. SetEnvironment reads Instance,
 * so the instance must exist before an environment is set, or the lookup fails inside the try and
 * BaseUrl is left unset. A value converter in the same file maps numeric input-type codes, alone
 * or in a list, to translated labels for data binding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Core;
using Xamarin.Forms;

namespace obsaTec
{
    public class Config : BaseConfig
    {
        public int DaysToKeepChat = 30;
        public int DaysToKeepBB = 30;
        public int DaysToRequestDeletedBBPosts = 90;
        public string QuariTroToken = "YOUR_API_TOKEN";

        /// <summary>
        /// Each new Config registers itself as Instance, so constructing another one replaces the
        /// shared object.
        /// </summary>
        public Config()
        {
            Instance = this;
        }
        public string AppName => "";

        public static Config Instance { get; private set; }

        /// <summary>
        /// Every read builds a new HostConfig, so no host object is kept between calls.
        /// </summary>
        public DefaultHostConfig HostConfig => new HostConfig();

        public static void Init()
        {
            Instance = new Config();

            // BaseConfig.Instance gets the same object, so code that works against the base type
            // sees this config.
            BaseConfig.Instance = Instance;

            Instance.Environment = ConfigEnvironment.Production;
            Styles.Styles.CreateStyles();
        }

        protected override void SetEnvironment(ConfigEnvironment env)
        {
            var host = "";
            try
            {
                _environment = env;
                switch (env)
                {
                    case ConfigEnvironment.Production:
                        host = Instance.HostConfig.ProductionHost;
                        break;
                    case ConfigEnvironment.Test:
                        host = Instance.HostConfig.TestHost;
                        break;
                    case ConfigEnvironment.Debug:
                        host = Instance.HostConfig.DebugHost;
                        break;
                    case ConfigEnvironment.SmartRU:
                        host = Instance.HostConfig.QuaritroHost;
                        break;
                }
                BaseUrl = "https://" + host;

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The {0} slot takes the token when the string is passed to a format call.
        /// </summary>
        public static string WebSocketConn = "wss://socket.example/SocketHandler.ashx?token={0}";
    }
    public class InputTypeEnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            List<string> inputTypes = new List<string>();

            // A List<int> yields a List<string> of labels in the same order, and codes outside 1
            // to 6 are dropped; for example, [2, 9, 6] gives the labels for NormalOpen and
            // PulseCounter.
            if (value is List<int>)
            {
                List<int> Types = (List<int>)value;
                foreach(int type in Types)
                {
                    switch (type)
                    {
                        case 1:
                            inputTypes.Add(TranslateCommon.GetString("NormalClosed"));
                            break;
                        case 2:
                            inputTypes.Add(TranslateCommon.GetString("NormalOpen"));
                            break;
                        case 3:
                            inputTypes.Add(TranslateCommon.GetString("NcWithResistor"));
                            break;
                        case 4:
                            inputTypes.Add(TranslateCommon.GetString("AnalogInput"));
                            break;
                        case 5:
                            inputTypes.Add(TranslateCommon.GetString("TwoWireSensor"));
                            break;
                        case 6:
                            inputTypes.Add(TranslateCommon.GetString("PulseCounter"));
                            break;
                    }
                }
                return inputTypes;
            }
            else
            {
                // Any other value is unboxed to int, so a null or non-int value throws, and a code
                // outside 1 to 6 returns the integer 0 instead of a string.
                switch ((int)value)
                {
                    case 1:
                        return TranslateCommon.GetString("NormalClosed");
                    case 2:
                        return TranslateCommon.GetString("NormalOpen");
                    case 3:
                        return TranslateCommon.GetString("NcWithResistor");
                    case 4:
                        return TranslateCommon.GetString("AnalogInput");
                    case 5:
                        return TranslateCommon.GetString("TwoWireSensor");
                    case 6:
                        return TranslateCommon.GetString("PulseCounter");
                    default:
                        return 0;
                }
            }
                
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns 0 whatever label comes in, so a binding gets no code back.
            return 0;
        }
    }
}
