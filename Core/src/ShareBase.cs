/*
 * Defines the data passed into a share operation and the outcome it reports back. ShareItem
 * carries the message, caption, name and links to share, while ShareResult records success,
 * cancellation, an error description and extra string results.
 */
using System.Collections.Generic;

namespace Core
{
    public class ShareItem
    {
        public ShareItem()
        {
        }

        public string Message { get; set; }
        public string Caption { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string ImageUrl { get; set; }
    }

    public class ShareResult
    {
        public ShareResult()
        {
            // Starts with an empty dictionary, so Results is never null unless a caller replaces
            // it.
            Results = new Dictionary<string, string>();
        }

        public bool Success { get; set; }
        public bool Canceled { get; set; }
        public string ErrorDescription { get; set; }
        public Dictionary<string, string> Results { get; set; }

        /// <summary>
        /// Results is shown through the dictionary's default ToString, so its type name appears
        /// rather than its entries.
        /// </summary>
        public override string ToString()
        {
            return $"[ShareResult: Success={Success}, Canceled={Canceled}, ErrorDescription={ErrorDescription}, Results={Results}]";
        }
    }
}
