/*
 * Converts an object of type T to and from one of two forms, chosen by the SerializeType given at
 * construction: XML through XmlSerializer, or name=value pairs joined by '&'. The ampersand form
 * works on the public fields of T by reflection. When the encode flag is set, values are
 * URL-encoded on the way out and decoded on the way in.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Reflection;
using System.Linq;
using System.Text;
using System.Web;

namespace garviNia
{
    internal class HttpTemplateSerializer<T> where T : class
    {
        private readonly SerializeType _serializeType;
        private readonly bool _htmlEncode;

        public HttpTemplateSerializer()
        {
        }

        public HttpTemplateSerializer(SerializeType serializeType, bool htmlEncode)
        {
            _serializeType = serializeType;
            _htmlEncode = htmlEncode;
        }

        public string Serialize(T obj)
        {
            // Any SerializeType other than AMPERSAND uses XML.
            if (_serializeType != SerializeType.AMPERSAND) return SerializeXML(obj);
            return SerializeAmpersand(obj);
        }

        public T Deserialize(string response)
        {
            if (_serializeType != SerializeType.AMPERSAND) return DeserializeXml(response);
            return DeserializeAmpersand(response);
        }

        private string SerializeXML(T obj)
        {
            var t = typeof(T);
            var serializer = new XmlSerializer(t);
            using (var ms = new StringWriter())
            {
                serializer.Serialize(ms, obj);
                return ms.ToString();
            }
        }

        private string SerializeAmpersand(T obj)
        {
            var t = typeof(T);
            // Only public fields take part; properties are ignored.
            var fields = t.GetFields();

            var sb = new StringBuilder();
            var i = 0;
            foreach (var fi in fields)
            {
                i ++;
                var val = obj.GetType().GetField(fi.Name).GetValue(obj);
                // With encoding on, fields A = "x y" and B = null give "A=x+y&B=". A null value
                // writes the name with nothing after '='.
                sb.Append(fi.Name).Append("=").Append(val == null ? "" : _htmlEncode ? HttpUtility.UrlEncode(val.ToString()) : val.ToString());
                // The counter puts '&' between fields but not after the last one.
                if(i < fields.Count()) sb.Append("&");
            }
            return sb.ToString();
        }

        private T DeserializeXml(string response)
        {
            var t = typeof(T);
            var serializer = new XmlSerializer(t);
            using (var sr = new StringReader(response))
            {
                return (T)serializer.Deserialize(sr);
            }
        }

        /// <summary>
        /// Values are URL-decoded when encoding is on, and a name with no matching public field
        /// makes GetField return null and throw.
        /// </summary>
        private T DeserializeAmpersand(string response)
        {
            var parameters = response.Split('&');
            // T needs a public parameterless constructor at run time; the class constraint alone
            // does not guarantee one.
            var instance = Activator.CreateInstance<T>();
            var parms = from parameter in parameters
                        select parameter.Split('=');

            foreach (var val in parms)
            {
                var field = instance.GetType().GetField(val[0]);
                // A pair with no '=' sets the field to null; otherwise the value is trimmed.
                var text = val.Length == 1 ? null : val[1].Trim();
                if (text != null && _htmlEncode) text = HttpUtility.UrlDecode(text);
                // ChangeType converts the text to the field's type, so "42" fills an int field
                // with 42.
                field.SetValue(instance, text == null ? null : Convert.ChangeType(text, field.FieldType));
            }
            return instance;
        }
    }
}
