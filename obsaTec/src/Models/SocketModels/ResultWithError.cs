using Newtonsoft.Json;

namespace obsaTec.Models.SocketModels
{
    /// <summary>
    /// Error code from the unit: "00" means success, and any other code is a failure.
    /// </summary>
    internal class ResultWithError
    {
        /// <summary>
        /// Ошибки (коды) "00" - все успешно, "01" - ошибка, "02" не такой девайс
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public string ErrorText { get; set; }
    }
}
