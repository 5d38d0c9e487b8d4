/*
 * Builds a multipart/form-data body by hand from name/value pairs, leaving the values unencoded.
 * Each pair becomes a part with a Content-Disposition name line, a blank line and the raw value,
 * separated by boundary lines. The text is written to a rewound memory stream wrapped in
 * StreamContent, with the matching boundary declared in the Content-Type header.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using HttpContent = System.Net.Http.HttpContent;
using System.IO;

namespace Core
{
    public class NonUrlEncodedFormHttpHelper
    {
        public static StreamContent GetNonUrlEncodedContent(IEnumerable<KeyValuePair<string, string>> formData)
        {
            StringBuilder content = new StringBuilder();
            // Each boundary line is two dashes followed by the boundary declared in the
            // Content-Type header below; AppendLine ends lines with Environment.NewLine.
            content.AppendLine("------EldaRaMobileA0NWgz2aYOOJhe3W");
            // An empty sequence leaves only the opening boundary, which the step below turns into
            // a closing delimiter.
            foreach (var formItem in formData)
            {
                content.AppendLine("Content-Disposition: form-data; name=\"" + formItem.Key + "\"");
                content.AppendLine("");
                content.AppendLine(formItem.Value);
                content.AppendLine("------EldaRaMobileA0NWgz2aYOOJhe3W");
            }
            // The last boundary line becomes the closing delimiter, which ends with "--".
            content.Length -= System.Environment.NewLine.Length;
            content.AppendLine("--");

            var httpContent = new StreamContent(GenerateStreamFromString(content.ToString()))
            {
                Headers = {{"Content-Type","multipart/form-data; boundary=----EldaRaMobileA0NWgz2aYOOJhe3W"}}
            };

            return httpContent;
        }

        /// <summary>
        /// The writer is flushed but not disposed, since disposing it would close the stream.
        /// StreamWriter's default encoding is UTF-8 without a byte order mark, and Position is
        /// reset so the content is read from the start.
        /// </summary>
        private static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            writer.Write(s);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
