using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Web;

namespace CyneTra
{
    /// <summary>
    /// String helpers. A "binary string" holds one byte per char (0..255), as PDUs, UDH and UD are
    /// kept by the connections.
    /// </summary>
    public static class CyneTraStrings
    {
        public static readonly string FileSep = Path.DirectorySeparatorChar.ToString();
        public static readonly string Eol = "\r\n";

        private static readonly Random random = new Random();

        public enum CharsetInfo
        {
            Import,
            JavaStartBody
        }

        /// <summary>
        /// Names of the charsets the runtime can encode with (usable with Encoding.GetEncoding);
        /// the JavaStartBody list also holds "Default", the system's own encoding.
        /// </summary>
        public static ArrayList CharsetNames(CharsetInfo charsetInfo)
        {
            ArrayList names = new ArrayList();
            if (charsetInfo == CharsetInfo.JavaStartBody)
            {
                names.Add("Default");
            }
            foreach (EncodingInfo info in Encoding.GetEncodings())
            {
                if (!names.Contains(info.Name))
                {
                    names.Add(info.Name);
                }
            }
            return names;
        }

        /// <summary>
        /// Two upper-case hex digits per char of a binary string: "\x01A" gives "0141".
        /// </summary>
        public static string ToHexString(string binary)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in binary ?? "")
            {
                sb.Append(((int)c & 0xFF).ToString("X2"));
            }
            return sb.ToString();
        }

        public static string ToHexString(byte value)
        {
            return value.ToString("X2");
        }

        /// <summary>
        /// Four hex digits per char (UCS-2, big-endian).
        /// </summary>
        public static string ToWideHexString(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text ?? "")
            {
                sb.Append(((int)c).ToString("X4"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The binary string of a hex text; a trailing odd digit is ignored.
        /// </summary>
        public static string FromHexString(string hex)
        {
            StringBuilder sb = new StringBuilder();
            hex = hex ?? "";
            for (int i = 0; i + 1 < hex.Length; i += 2)
            {
                sb.Append((char)Convert.ToByte(hex.Substring(i, 2), 16));
            }
            return sb.ToString();
        }

        /// <summary>
        /// One byte per char (the low byte), so the length stays the char count.
        /// </summary>
        public static byte[] StringToByteArray(string binary)
        {
            byte[] bytes = new byte[binary.Length];
            for (int i = 0; i < binary.Length; i++)
            {
                bytes[i] = (byte)binary[i];
            }
            return bytes;
        }

        public static string ByteArrayToString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length);
            foreach (byte b in bytes)
            {
                sb.Append((char)b);
            }
            return sb.ToString();
        }

        public static string UrlEncode(string text)
        {
            return HttpUtility.UrlEncode(text);
        }

        public static string UrlEncode(string text, Encoding encoding)
        {
            return HttpUtility.UrlEncode(text, encoding);
        }

        public static string UrlDecode(string text)
        {
            return HttpUtility.UrlDecode(text);
        }

        /// <summary>
        /// A fresh id of 32 hex digits.
        /// </summary>
        public static string RandomString()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// A fresh number of nine digits.
        /// </summary>
        public static string RandomIntString()
        {
            lock (random)
            {
                return random.Next(100000000, 1000000000).ToString();
            }
        }

        /// <summary>
        /// 0 for text that is no number.
        /// </summary>
        public static int String2Int(string text)
        {
            int value;
            return int.TryParse((text ?? "").Trim(), out value) ? value : 0;
        }

        /// <summary>
        /// The text as a binary string of UCS-2 big-endian (two chars per char), for UD with DCS 8.
        /// </summary>
        public static string String2Ucs2(string text)
        {
            return ByteArrayToString(Encoding.BigEndianUnicode.GetBytes(text ?? ""));
        }

        public static string OzReadFile(string fileName)
        {
            return File.ReadAllText(fileName);
        }

        public static void OzSaveFile(string fileName, string content)
        {
            File.WriteAllText(fileName, content);
        }

        /// <summary>
        /// Short (8.3) paths exist on Windows only; elsewhere the path is returned as it is.
        /// </summary>
        public static string SimplifyPath(string path)
        {
            return path;
        }

        /// <summary>
        /// Removes and returns the first char ('\0' when empty).
        /// </summary>
        public static char ChopChar(ref string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return '\0';
            }
            char c = s[0];
            s = s.Substring(1);
            return c;
        }

        public static char Splitchar(ref string s)
        {
            return ChopChar(ref s);
        }

        /// <summary>
        /// Removes and returns the text up to separator; the separator is removed too. Without a
        /// separator the whole rest is returned.
        /// </summary>
        public static string Splithead(char separator, ref string s)
        {
            int index = s.IndexOf(separator);
            if (index < 0)
            {
                string all = s;
                s = "";
                return all;
            }
            string head = s.Substring(0, index);
            s = s.Substring(index + 1);
            return head;
        }

        /// <summary>
        /// Removes and returns the first count chars (fewer when the text is shorter).
        /// </summary>
        public static string Splitnum(int count, ref string s)
        {
            count = Math.Max(0, Math.Min(count, s.Length));
            string head = s.Substring(0, count);
            s = s.Substring(count);
            return head;
        }

        /// <summary>
        /// Removes and returns a WSP uintvar: 7 bits per byte, most significant first, the high bit
        /// set on every byte but the last.
        /// </summary>
        public static uint SplitUIntVal(ref string s)
        {
            uint value = 0;
            while (s.Length > 0)
            {
                char c = ChopChar(ref s);
                value = (value << 7) | (uint)(c & 0x7F);
                if ((c & 0x80) == 0)
                {
                    break;
                }
            }
            return value;
        }

        /// <summary>
        /// Removes and returns a big-endian 16-bit number.
        /// </summary>
        public static ushort SplitUint16(ref string s)
        {
            int high = ChopChar(ref s);
            int low = ChopChar(ref s);
            return (ushort)(((high & 0xFF) << 8) | (low & 0xFF));
        }

        /// <summary>
        /// Encodes a WSP uintvar, the form SplitUIntVal reads: 340000 gives three chars.
        /// </summary>
        public static string LittleEndianEncode(int value)
        {
            uint rest = (uint)value;
            string encoded = ((char)(rest & 0x7F)).ToString();
            rest >>= 7;
            while (rest > 0)
            {
                encoded = (char)(0x80 | (rest & 0x7F)) + encoded;
                rest >>= 7;
            }
            return encoded;
        }
    }
}
