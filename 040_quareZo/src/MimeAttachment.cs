/*
 * Turns the text of one MIME part into header values and a body. The constructor feeds each line
 * to ParseParam; lines it recognizes set header fields, and every other line is appended to the
 * body with no separator. Name builds a file name when the part has none, from Content-ID or a
 * fresh GUID plus an extension chosen from Content-Type. DecodedContent turns the body into bytes
 * according to Content-Transfer-Encoding, falling back to plain ASCII when decoding fails.
 */
using System;
using System.Text;

namespace quareZo
{
    public class MimeAttachment
    {
        string _Charset;
        /// <summary>
        /// Starts null; appending the first body line to null yields just that line, and the line
        /// breaks between lines are dropped.
        /// </summary>
        string _Content;
        string _Name;
        string _MimeVersion;
        string _ContentId;
        string _ContentType;
        string _ContentDisposition;
        string _ContentTransferEncoding;

        public string Charset
        {
            get { return _Charset; }
        }

        public string Content
        {
            get { return _Content; }
        }

        /// <summary>
        /// Without a Name parameter the Content-ID is used, or else a new GUID, so each read of
        /// such a part returns a different name. Example: Content-ID img1 with Content-Type
        /// image/png gives img1.png.
        /// </summary>
        public string Name
        {
            get 
            {                
                if (_Name == null)
                {
                    if (_ContentId != null)
                        return MakeExtension(_ContentId);
                    return MakeExtension(Guid.NewGuid().ToString());
                }
                return _Name; 
            }
        }

        public string MimeVersion
        {
            get { return _MimeVersion; }
        }

        public string ContentId
        {
            get { return _ContentId; }
        }

        public string ContentType
        {
            get { return _ContentType; }
        }

        public string ContentDisposition
        {
            get { return _ContentDisposition; }
        }

        public string ContentTransferEncoding
        {
            get { return _ContentTransferEncoding; }
        }

        /// <summary>
        /// A null transfer encoding makes ToLowerInvariant throw, which lands in the catch and
        /// yields the ASCII bytes of the body. Invalid base64 or quoted-printable text also falls
        /// back to ASCII. A null body makes GetBytes throw inside the catch as well, and the last
        /// fallback then returns an empty array. ASCII encoding turns each character above 127 into
        /// a question mark.
        /// </summary>
        public byte[] DecodedContent
        {
            get 
            {
                byte[] bytes;
                try
                {
                    switch (_ContentTransferEncoding.ToLowerInvariant())
                    {
                        // 7bit, 8bit, binary and any unlisted encoding all take the body as ASCII
                        // text with no further decoding.
                        case "7bit":
                            bytes = System.Text.Encoding.ASCII.GetBytes(_Content);
                            break;

                        case "8bit":
                            bytes = System.Text.Encoding.ASCII.GetBytes(_Content);
                            break;

                        case "quoted-printable":
                            bytes = System.Text.Encoding.ASCII.GetBytes(QuotedPrintableDecoder(_Content));
                            break;

                        case "binary":
                            bytes = System.Text.Encoding.ASCII.GetBytes(_Content);
                            break;

                        case "base64":
                            bytes = Convert.FromBase64String(_Content);
                            break;
                        default:
                            bytes = System.Text.Encoding.ASCII.GetBytes(_Content);
                            break;
                    }
                }
                catch(Exception)
                {
                    try
                    {
                        bytes = System.Text.Encoding.ASCII.GetBytes(_Content);
                    }
                    catch(Exception)
                    {
                        bytes = Convert.FromBase64String("");
                    }
                }
                return bytes; 
            }
        }

        public MimeAttachment(string attachment)
        {
            System.IO.StringReader reader = new System.IO.StringReader(attachment);

            string line = "";
            
            while((line = reader.ReadLine()) != null)
            {
                // A line counts as a header when it contains any parameter name anywhere, in any
                // case, so a body line containing a word such as name is consumed as a header and
                // never reaches _Content.
                if (!ParseParam(line)) 
                    _Content += line;
            }
        }

        /// <summary>
        /// Adds an extension only when the name has no dot, and adds nothing for a content type
        /// missing from the table. Examples: logo with image/gif becomes logo.gif; a.b is returned
        /// unchanged; logo with a null content type stays logo.
        /// </summary>
        private string MakeExtension(string name)
        {
            if (!name.Contains("."))
            {
                string ext = "";

                switch ((_ContentType ?? "").ToLowerInvariant())
                {
                    case "application/smil":
                        ext = ".smil";
                        break;

                    case "video/mp4":
                        ext = ".mp4";
                        break;

                    case "video/mov":
                        ext = ".mov";
                        break;

                    case "video/avi":
                        ext = ".avi";
                        break;

                    case "video/mpg":
                        ext = ".mpg";
                        break;

                    case "video/mpeg":
                        ext = ".mpeg";
                        break;

                    case "video/x-flv":
                        ext = ".flv";
                        break;

                    case "video/divx":
                        ext = ".divx";
                        break;

                    case "video/movie":
                        ext = ".movie";
                        break;

                    case "video/qti":
                        ext = ".qti";
                        break;

                    case "video/qtif":
                        ext = ".qtif";
                        break;

                    case "video/rlm":
                        ext = ".rlm";
                        break;

                    case "video/r3t":
                        ext = ".r3t";
                        break;

                    case "video/rec":
                        ext = ".rec";
                        break;

                    case "video/rpm":
                        ext = ".rpm";
                        break;

                    case "video/x-ogm":
                        ext = ".ogm";
                        break;

                    case "audio/3gp":
                        ext = ".3gp";
                        break;

                    case "audio/aac":
                        ext = ".aac";
                        break;
	
                    case "image/gif":
                        ext = ".gif";
                        break;

                    case "image/jpg":
                        ext = ".jpg";
                        break;

                    case "image/png":
                        ext = ".png";
                        break;

                    case "image/tif":
                        ext = ".tif";
                        break;

                    case "image/bmp":
                        ext = ".bmp";
                        break;

                    case "image/tiff":
                        ext = ".tiff";
                        break;

                    case "image/vnd.wap.wbmp":
                        ext = ".wbmp";
                        break;

                    case "image/jpeg":
                        ext = ".jpeg";
                        break;

                    case "image/wav":
                        ext = ".wav";
                        break;
                	
                    case "audio/mp3":
                        ext = ".mp3";
                        break;
            

                    case "audio/amr":
                        ext = ".amr";
                        break;			

                    case "audio/mid":
                        ext = ".mid";
                        break;

                    case "text/plain":
                        ext = ".txt";
                        break;

                    case "text/html":
                        ext = ".html";
                        break;

                    case "text/vnd.wap.wml":
                        ext = ".wml";
                        break;
            
           
            
                }
                name = name + ext;
            }

            return name;
        }

        /// <summary>
        /// Every parameter found in the line is applied, so one line can set several fields. The
        /// value is the text after the parameter name up to the first semicolon, passed through
        /// Purge. Example: Content-Type: image/jpeg; name="x.jpg" sets Content-Type to image/jpeg
        /// and Name to x.jpg. Content-Location is recognized, which keeps the line out of the body,
        /// but its value is not stored.
        /// </summary>
        private bool ParseParam(string line)
        {
            // A line starting with <meta stays body text even when it contains a parameter name.
            if (line.Trim().ToLowerInvariant().StartsWith("<meta")) return false;

            string[] paramaters = { "Name", "MIME-Version", "Content-ID", 
                                   "Content-Type", "Content-Disposition", "Content-Transfer-Encoding", "Content-Location", "Charset" };

            bool find = false;

            foreach (string paramater in paramaters)
            {
                int pos = line.ToLowerInvariant().IndexOf(paramater.ToLowerInvariant());
                if (pos >= 0)
                {
                    string value = line.Substring(pos + paramater.Length);
                    pos += paramater.Length;
                    int end = value.ToLowerInvariant().IndexOf(';');
                    string val;
                    if (end < 0) val = Purge(value);
                    else val = Purge(value.Substring(0, end));

                    switch (paramater)
                    {
                        case "Charset":
                            _Charset = val;
                            break;
                        case "MIME-Version":
                            _MimeVersion = val;
                            break;
                        case "Name":
                            _Name = val;
                            break;
                        case "Content-ID":
                            _ContentId = val;
                            break;
                        case "Content-Type":
                            _ContentType = val;
                            break;
                        case "Content-Disposition":
                            _ContentDisposition = val;
                            break;
                        case "Content-Transfer-Encoding":
                            _ContentTransferEncoding = val;
                            break;
                    }
                    find = true;
                }
            }
            return find;
        }

        /// <summary>
        /// Strips quotes, angle brackets, colons and equals signs anywhere in the value, then
        /// trims. Example: &lt;part1@host&gt; becomes part1@host; a colon inside a value is removed
        /// as well.
        /// </summary>
        private string Purge(string line)
        {
            return line.Replace("\"", "")
                .Replace("<", "")
                .Replace(">", "")
                .Replace(":", "")
                .Replace("=", "")
                .Trim();
        }


        /// <summary>
        /// Takes the first equals sign, reads the next two characters as hex and replaces every
        /// occurrence of that three-character escape with the resulting character. Example:
        /// a=20b=20c becomes a b c in one pass. A non-hex pair, or an equals sign with fewer than
        /// two characters after it, throws, and DecodedContent catches that.
        /// </summary>
        private  string    QuotedPrintableDecoder(string text)
        {
            int pos;

            while((pos=text.IndexOf("="))>=0)
                text = text.Replace("="+text.Substring(pos+1,2),""+
                    Convert.ToChar(
                    int.Parse(
                    text.Substring(pos+1,2),System.Globalization.NumberStyles.AllowHexSpecifier
                    )
                    ));

            return text;
        }
    }
}
