using System;
using System.IO;
using CyneTra;

namespace quareZo
{
    /// <summary>
    /// One part of an MMS: a file, or content held in memory as a binary string (one char per
    /// octet). Content, when set, is what gets encoded and saved; otherwise the file is read.
    /// </summary>
    public class MMSMessageAttachment
    {
        public enum BodyFormat
        {
            Binary,
            Base64
        }

        private string fullPath;
        public string contentType;
        public string content;

        /// <summary>
        /// An empty content type is taken from the file's extension.
        /// </summary>
        public MMSMessageAttachment(string fullPath, string contentType)
        {
            this.fullPath = fullPath;
            this.contentType = string.IsNullOrEmpty(contentType) ? contentTypeOf(fullPath) : contentType;
        }

        public bool isPlainText
        {
            get { return contentType.ToLowerInvariant() == MMSConstants.CT_TEXT_PLAIN; }
        }

        public string getFileName()
        {
            return Path.GetFileName(fullPath);
        }

        public string getFullPath()
        {
            return fullPath;
        }

        public void save()
        {
            File.WriteAllBytes(fullPath, CyneTraStrings.StringToByteArray(content ?? ""));
        }

        /// <summary>
        /// Part headers: the content type (well-known code, or text; plain text carries charset
        /// utf-8), then Content-Location with the file name.
        /// </summary>
        public string makeHeader()
        {
            string type;
            string code = (string) MMSConstants.contentType[contentType.ToLowerInvariant()];
            if (isPlainText)
                type = "\u0003" + (char) (0x80 | 0x03) + "\u0081\u00EA";
            else if (code != null && code.Length == 1)
                type = ((char) (0x80 | code[0])).ToString();
            else
                type = contentType + '\0';
            return type + (char) (0x80 | MMSConstants.HFN_CONTENT_LOCATION) + getFileName() + '\0';
        }

        public string makeBody()
        {
            return makeBody(BodyFormat.Binary);
        }

        public string makeBody(BodyFormat format)
        {
            byte[] data = content != null ? CyneTraStrings.StringToByteArray(content) : File.ReadAllBytes(fullPath);
            if (format == BodyFormat.Base64)
                return Convert.ToBase64String(data);
            return CyneTraStrings.ByteArrayToString(data);
        }

        private static string contentTypeOf(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt": return MMSConstants.CT_TEXT_PLAIN;
                case ".html": return MMSConstants.CT_TEXT_HTML;
                case ".wml": return MMSConstants.CT_TEXT_WML;
                case ".smil": return MMSConstants.CT_APPLICATION_SMIL;
                case ".gif": return MMSConstants.CT_IMAGE_GIF;
                case ".jpg":
                case ".jpeg": return MMSConstants.CT_IMAGE_JPEG;
                case ".png": return MMSConstants.CT_IMAGE_PNG;
                case ".tif":
                case ".tiff": return MMSConstants.CT_IMAGE_TIFF;
                case ".wbmp": return MMSConstants.CT_IMAGE_WBMP;
                case ".bmp": return "image/bmp";
                case ".amr": return "audio/amr";
                case ".mp3": return "audio/mpeg";
                case ".wav": return "audio/wav";
                case ".mid": return "audio/midi";
                case ".aac": return "audio/aac";
                case ".3gp": return "video/3gpp";
                case ".mp4": return "video/mp4";
            }
            return "application/octet-stream";
        }
    }
}
