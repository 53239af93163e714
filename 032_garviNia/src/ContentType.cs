/*
 * Holds a fixed set of MIME type strings as shared instances. The private constructor means
 * outside code gets instances only from these fields or from Parse, and reflection over the public
 * static fields drives both listing and lookup.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace garviNia
{
    public sealed class ContentType
    {
        private ContentType(string value)
        {
            Value = value;
        }

        public static readonly ContentType TextCmd = new ContentType("text/cmd");
        public static readonly ContentType TextCss = new ContentType("text/css");
        public static readonly ContentType TextCsv = new ContentType("text/csv");
        public static readonly ContentType TextHtml = new ContentType("text/html");
        public static readonly ContentType TextJavascript = new ContentType("text/javascript");
        public static readonly ContentType TextPlain = new ContentType("text/plain");
        public static readonly ContentType TextVcard = new ContentType("text/vcard");
        public static readonly ContentType TextXml = new ContentType("text/xml");

        public static readonly ContentType MultipartMixed = new ContentType("multipart/mixed");
        public static readonly ContentType MultipartAlternative = new ContentType("multipart/alternative");
        public static readonly ContentType MultipartRelated = new ContentType("multipart/related");
        public static readonly ContentType MultipartFormData = new ContentType("multipart/form-data");
        public static readonly ContentType MultipartSigned = new ContentType("multipart/signed");
        public static readonly ContentType MultipartEncrypted = new ContentType("multipart/encrypted");

        public static readonly ContentType ApplicationXWwwFormUrlEncoded = new ContentType("application/x-www-form-urlencoded");
        
        /// <summary>
        /// The backing field of Value is a private instance field, so the static-field scans below
        /// do not pick it up.
        /// </summary>
        public string Value { get; private set; }

        public static ICollection GetValues()
        {
            var atype = typeof(ContentType);
            // The scan finds the fifteen public static fields above and collects each Value, so
            // the result holds fifteen strings.
            var fieldInfo = atype.GetFields(BindingFlags.Static | BindingFlags.Public);
            var list = new List<string>();
            foreach (var fi in fieldInfo)
            {
                list.Add(((ContentType)atype.GetField(fi.Name).GetValue(null)).Value);
            }
            return list;
        }

        public static ContentType Parse(string str)
        {
            var atype = typeof(ContentType);
            var fieldInfo = atype.GetFields(BindingFlags.Static | BindingFlags.Public);

            foreach (var fi in fieldInfo)
            {
                var ct = (ContentType)atype.GetField(fi.Name).GetValue(null);
                // Matching is exact and case-sensitive. "text/html" returns TextHtml, while
                // "Text/HTML" or "application/json" fall through to a new instance carrying that
                // string, so Parse never returns null.
                if (ct.Value == str) return ct;
            }
            return new ContentType(str);
        }
    }
}
