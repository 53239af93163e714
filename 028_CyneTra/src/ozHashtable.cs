using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;
using ozSupportedHttp;

namespace CyneTra
{
    /// <summary>
    /// Settings and parameter table. Keys match without regard to case but keep the case they were
    /// added with, so "PASSWORDHTTP" and "PasswordHTTP" name the same entry.
    /// </summary>
    public class ozHashtable : Hashtable
    {
        /// <summary>
        /// Key under which FromHttpRequest keeps the raw request body.
        /// </summary>
        private const string POSTQUERYSTRING = "POSTQUERYSTRING";

        public ozHashtable()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Adds the pairs of "a=1&amp;b=2" with their values URL-decoded. A pair without "=" gets
        /// the value "", and a later duplicate key overwrites an earlier one.
        /// </summary>
        public void FromUnparsedParams(string unparsedParams)
        {
            FromUnparsedParams(unparsedParams, Encoding.UTF8, false);
        }

        private void FromUnparsedParams(string unparsedParams, Encoding charset, bool keysToUpper)
        {
            if (string.IsNullOrEmpty(unparsedParams))
            {
                return;
            }
            foreach (string pair in unparsedParams.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                string[] keyValue = pair.Split(new char[] { '=' }, 2);
                string key = HttpUtility.UrlDecode(keyValue[0], charset);
                if (keysToUpper)
                {
                    key = key.ToUpperInvariant();
                }
                this[key] = keyValue.Length > 1 ? HttpUtility.UrlDecode(keyValue[1], charset) : "";
            }
        }

        /// <summary>
        /// Adds the parameters of a request: those of the URL's query string when withQueryString
        /// is set, then those of a URL-encoded body, all decoded with charset. The raw body text is
        /// kept under POSTQUERYSTRING ("" without a body); the body stream is left at position 0.
        /// </summary>
        public void FromHttpRequest(ozSupportedHttpListenerContext context, Encoding charset, bool withQueryString, bool keysToUpper)
        {
            if (withQueryString && context.Request.Url != null)
            {
                FromUnparsedParams(context.Request.Url.Query, charset, keysToUpper);
            }

            string body = "";
            Stream input = context.Request.InputStream;
            if (input != Stream.Null && input.CanSeek)
            {
                input.Position = 0;
                MemoryStream copy = new MemoryStream();
                input.CopyTo(copy);
                input.Position = 0;
                body = charset.GetString(copy.ToArray());
            }

            string contentType = context.Request.ContentType;
            if (string.IsNullOrEmpty(contentType) || contentType.IndexOf("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                FromUnparsedParams(body, charset, keysToUpper);
            }
            this[POSTQUERYSTRING] = body;
        }

        /// <summary>
        /// The value as text, or "" when the key is missing or its value null.
        /// </summary>
        public string GetString(string key)
        {
            object value = this[key];
            return value == null ? "" : value.ToString();
        }

        public string GetStringVal(string key)
        {
            return GetString(key);
        }

        /// <summary>
        /// Reads a table written by Save: one "key=value" line per entry, both URL-encoded.
        /// </summary>
        public bool Load(string fileName, out string errorMessage)
        {
            try
            {
                foreach (string line in File.ReadAllLines(fileName, Encoding.UTF8))
                {
                    FromUnparsedParams(line);
                }
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            errorMessage = "";
            return true;
        }

        public bool Save(string fileName, out string errorMessage)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                foreach (DictionaryEntry entry in this)
                {
                    sb.Append(HttpUtility.UrlEncode(entry.Key.ToString()))
                      .Append('=')
                      .Append(HttpUtility.UrlEncode(entry.Value == null ? "" : entry.Value.ToString()))
                      .Append('\n');
                }
                File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
            errorMessage = "";
            return true;
        }
    }
}
