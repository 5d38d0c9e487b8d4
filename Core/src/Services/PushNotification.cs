/*
 * Turns incoming push data into a notification object with a title, message, sound file and extra
 * key/value pairs. The dictionary constructor serializes the raw data into RawJson, then walks its
 * keys, descending into an "aps" dictionary, and routes each key through loadData. Known keys fill
 * the typed properties, "additionaldata" is also parsed as JSON into flattened pairs, and any
 * other key lands in AdditionalInfo. The string constructor instead reads a JSON object whose
 * property names match this class's own properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Core.Logging;


namespace Core.Services
{
    public class PushNotification
    {
        public const string key_title = "title";
        public const string key_message = "message";
        public const string key_alert = "alert";
        public const string key_aps = "aps";
        public const string key_sound = "sound";
        public const string key_addlData = "additionaldata";

        public PushNotification()
        {
        }

        public PushNotification(IDictionary pushData, bool InBackground = false)
        {
            // AdditionalInfo must exist before loadAllData runs, because loadData adds into it.
            AdditionalInfo = new Dictionary<string, string>();
            loadAllData(pushData);

            ReceivedAt = DateTime.Now;
            ReceivedInBackground = InBackground;
        }

        /// <summary>
        /// A call that passes only pushData, or pushData and InBackground, resolves to the
        /// constructor above, since C# prefers the overload that needs fewer default arguments.
        /// </summary>
        public PushNotification(IDictionary pushData, bool InBackground = false, bool InClosed = false)
            : this(pushData, InBackground)
        {
            ReceivedInClosed = InClosed;
        }

        /// <summary>
        /// ReceivedAt and ReceivedInBackground must be present, because they are cast to
        /// non-nullable types. AdditionalInfo must be a JSON object. ReceivedInClosed and Handled
        /// are not read, so they stay false.
        /// </summary>
        public PushNotification(string serializedPushData)
        {
            JObject json = JObject.Parse(serializedPushData);

            RawJson = serializedPushData;
            Title = (string)json["Title"];
            Message = (string)json["Message"];
            this.SoundFile = (string)json["SoundFile"];
            ReceivedAt = (DateTime)json["ReceivedAt"];
            ReceivedInBackground = (bool)json["ReceivedInBackground"];

            //reload additional data
            var data = (JObject)json["AdditionalInfo"];
            AdditionalInfo = data.ToDictionary<KeyValuePair<string, JToken>, string, string>(pair => pair.Key, pair => (string)pair.Value);
        }

        void loadAllData(IDictionary pushData)
        {
            RawJson = JsonConvert.SerializeObject(pushData);

            // For {"aps":{"alert":"Hi","sound":"ding"},"id":"7"}, the aps branch recurses and sets
            // Message "Hi" and SoundFile "ding", then "id" is stored as AdditionalInfo["id"] =
            // "7". An "aps" value that is not a dictionary is dropped.
            foreach (var key in pushData.Keys)
            {
                var value = pushData[key];

                if (key_aps.Equals(key.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    var details = value as IDictionary;

                    if (details != null)
                        loadAllData(details);

                    continue;
                }
                    
                loadData(key.ToString(), value != null ? value.ToString() : null);
            }
        }

        void loadData(string key, string val)
        {
            // Blank keys or values are only traced and skipped, so a null value never reaches a
            // property or AdditionalInfo.
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(val))
            {
                Logger.Track("Invalid key or value found in push notification");
                return;
            }

            // Lowercasing makes matching case-insensitive. Both "alert" and "message" set Message,
            // so whichever is enumerated later wins.
            key = key.ToLower();

            switch (key)
            {
                case key_title:
                    this.Title = val;
                    break;

                case key_message:
                    this.Message = val;
                    break;

                case key_alert:
                    this.Message = val;
                    break;
                    
                case key_sound:
                    this.SoundFile = val;
                    break;
                   
                case key_addlData:
                    // The raw JSON text is kept under "additionaldata", and each of its scalar
                    // leaves is also added by its lowercased name. A leaf whose name is already
                    // present is not added again.
                    AdditionalInfo.Add(key, val);

                    using (var reader = new StringReader(val))
                    {
                        using (JsonTextReader jsonReader = new JsonTextReader(reader))
                        {
                            string propName = null;

                            while (jsonReader.Read())
                            {
                                // For {"id":5,"meta":{"Type":"x"},"tags":["a"],"ok":true}, the
                                // reader adds "id"="5" and "type"="x". StartObject and StartArray
                                // reset propName, so array elements are skipped, and booleans and
                                // nulls fall to default and are also skipped.
                                switch (jsonReader.TokenType)
                                {
                                    case JsonToken.PropertyName:

                                        propName = jsonReader.Value.ToString().ToLower();
                                        break;

                                    case JsonToken.String:
                                    case JsonToken.Integer:
                                    case JsonToken.Float:

                                        // This continue moves on to the next token of the while
                                        // loop.
                                        if (string.IsNullOrWhiteSpace(propName))
                                            continue;
                                        
                                        if (!AdditionalInfo.ContainsKey(propName))
                                            AdditionalInfo.Add(propName, jsonReader.Value.ToString());
                                        break;
                                    default:
                                        propName = null;
                                        break;
                                }
                            }
                        }
                    }
                    break;
                    
                default:
                    // The indexer overwrites, so a repeated key keeps the last value instead of
                    // throwing.
                    AdditionalInfo[key] = val;
                    break;

            }
        }


        public string Title { get; set; }
        public string Message { get; set; }
        public string SoundFile { get; set; }
        public DateTime ReceivedAt { get; set; }
        public bool ReceivedInBackground { get; set; }
        public bool ReceivedInClosed { get; set; }
        public bool Handled { get; set; }

        public bool IsEmergencyAlertCallback { get; set; }
        public string RawJson { get; private set; }
        public Dictionary<string, string> AdditionalInfo { get; set; }

        public override string ToString()
        {
            // AdditionalInfo is printed through Dictionary's default ToString, which gives its
            // type name rather than its pairs. ReceivedInClosed and Handled are not included.
            return string.Format("[PushNotification: Title={0}, Message={1}, SoundFile={2}, ReceivedAt={3}, ReceivedInBackground={4}, AdditionalInfo={5}]", Title, Message, SoundFile, ReceivedAt, ReceivedInBackground, AdditionalInfo);
        }
    }
}
