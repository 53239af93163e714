/*
 * Serves local files and generated HTML through an ozSupportedHttp listener context, downloads
 * text over HTTP, and splits query strings into dictionaries. The public file entry points strip
 * ".." from the requested name and confirm the joined path resolves under the base directory. They
 * then hand off to a private overload that reads the whole file, picks a content type from its
 * extension and writes the bytes to the response. Failures are reported through an out string
 * rather than thrown, and the overload without that parameter discards it. ServeHtmlText chooses a
 * text encoding from the response content type or the body, then writes and closes the output
 * stream.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using ozSupportedHttp;

namespace CyneTra
{
    public class CyneTraHttp
    {
        /// <summary>
        /// Joins basedir and filename by plain concatenation, so basedir needs its own trailing
        /// separator for the two to join as a path. Nothing is written to the response when the
        /// containment check fails.
        /// </summary>
        public static void ServeFileC(ozSupportedHttpListenerContext context, string basedir, string filename)
        {
            filename = filename.Replace("..", "");
            if (!IsWithinBaseDir(basedir, basedir + filename))
            {
                return;
            }
            ServeFile(context, basedir + filename);
        }
        /// <summary>
        /// Takes the same steps as ServeFileC, ending in the two-argument overload that drops any
        /// error message.
        /// </summary>
        public static void ServeFile(ozSupportedHttpListenerContext context, string basedir, string filename)
        {
            filename = filename.Replace("..", "");
            if (!IsWithinBaseDir(basedir, basedir + filename))
            {
                return;
            }
            ServeFile(context, basedir + filename);
        }

        /// <summary>
        /// Resolves both paths to absolute form and accepts path only if it begins with the base
        /// directory. A null or empty basedir means the current directory, and any exception during
        /// resolution counts as outside.
        /// </summary>
        private static bool IsWithinBaseDir(string basedir, string path)
        {
            try
            {
                string baseFull = Path.GetFullPath(string.IsNullOrEmpty(basedir) ? "." : basedir);
                string sep = Path.DirectorySeparatorChar.ToString();
                // The trailing separator keeps a sibling such as "www2/x" from matching the base
                // "www".
                if (!baseFull.EndsWith(sep))
                {
                    baseFull += sep;
                }
                string full = Path.GetFullPath(path);
                // The comparison ignores case, so "WWW/x" is accepted under base "www".
                return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Marks the context as served after the attempt, whether or not errorMessage was set.
        /// </summary>
        public static void ServeFileWithError(ozSupportedHttpListenerContext context, string filename, out string errorMessage)
        {
            ServeFile(context, filename, out errorMessage);
            context.served = true;
        }

        private static void ServeFile(ozSupportedHttpListenerContext context, string filename)
        {
            string errorMessage;
            ServeFile(context, filename, out errorMessage);
        }

        /// <summary>
        /// Runs three checks in order: null filename, null context, missing file. Each sets
        /// errorMessage and returns without touching the response. Otherwise the file is read whole
        /// into memory before anything is written.
        /// </summary>
        private static void ServeFile(ozSupportedHttpListenerContext context, string filename, out string errorMessage)
        {
            errorMessage = "";
            if (filename == null)
            {
                errorMessage = "Cannot serve file. The filename is not specified.";
                return;
            }
            if (context == null)
            {
                errorMessage = "Cannot serve file. The Http listener context is null.";
                return;
            }
            // URL slashes become CyneTraStrings.FileSep before the file lookup.
            string realFilename = filename.Replace("/", CyneTraStrings.FileSep);
            if (!File.Exists(realFilename))
            {
                errorMessage = "Cannot serve file. Cannot find file: " + realFilename;
                return;
            }
            Exception Ex = null;
            byte[] inputBytes = new byte[0];
            bool isExOk = true;
            try
            {
                // FileShare.Read lets other readers keep the file open while it is being read
                // here.
                using (BinaryReader binReader = new BinaryReader(File.Open(realFilename, FileMode.Open, FileAccess.Read, FileShare.Read)))
                {
                    inputBytes = new byte[binReader.BaseStream.Length];
                    // Read byte array from the file
                    binReader.Read(inputBytes, 0, (int)binReader.BaseStream.Length);
                }
            }
            catch (Exception ex2)
            {
                Ex = ex2;
                isExOk = false;
                errorMessage = "Cannot serve file. Exception during file read: " + Ex.Message;
            }
            if (isExOk)
            {
                // The extension is the text after the last dot. With no dot, LastIndexOf returns
                // -1 and the whole name is compared, so "README" reaches the default case.
                // Matching is case-sensitive, so "JS" also reaches the default case. The default
                // case only sets errorMessage, and the bytes are still written below.
                switch (realFilename.Substring(realFilename.LastIndexOf('.') + 1))
                {
                    case "js":
                        context.Response.ContentType = "text/javascript";
                        break;
                    case "css":
                        context.Response.ContentType = "text/css";
                        break;
                    case "swf":
                        context.Response.ContentType = "application/x-shockwave-flash";
                        break;
                    case "htm":
                        context.Response.ContentType = "text/html";
                        break;
                    case "html":
                        context.Response.ContentType = "text/html";
                        break;
                    case "txt":
                        context.Response.ContentType = "text/plain";
                        break;
                    case "gif":
                        context.Response.ContentType = "image/gif";
                        break;
                    case "jpeg":
                    case "jpg":
                        context.Response.ContentType = "image/jpeg";
                        break;
                    case "png":
                        context.Response.ContentType = "image/png";
                        break;
                    default:
                        errorMessage = "Cannot serve file. Cannot set content type, because of unknown file extension.";
                        break;
                }
                try
                {
                    // The length is set before the body is written, so it must equal the full byte
                    // count.
                    context.Response.ContentLength64 = inputBytes.Length;
                    context.Response.OutputStream.Write(inputBytes, 0, (int)inputBytes.Length);
                }
                catch (Exception ex)
                {
                    errorMessage = "Cannot serve file. Could not write data to webbrowser. Connection might have been closed. " + ex.Message;
                }
            }
            else
            {
                // Reached only when the read threw. The exception message becomes the status
                // description, and no body is written.
                try
                {
                    context.Response.StatusCode = 404;
                    context.Response.StatusDescription = Ex.Message;
                }
                catch (Exception ex)
                {
                    errorMessage = "Cannot serve file. Could not write HTTP 404 eror. Connection might have been closed. " + ex.Message;
                }
            }
        }

        /// <summary>
        /// Encoding choice: a null ContentType gives UTF-8. "charset=ucs2" gives UTF-16
        /// (Encoding.Unicode). "charset=utf-8" in the content type, or encoding="utf-8" anywhere in
        /// the body, gives UTF-8. Anything else uses Encoding.Default. Only the body test is
        /// case-insensitive.
        /// </summary>
        public static void ServeHtmlText(ozSupportedHttpListenerContext context, System.Text.StringBuilder resp)
        {
            System.Text.Encoding enc = System.Text.Encoding.Default;
            if (context.Response.ContentType == null)
            {
                enc = System.Text.Encoding.UTF8;
            }
            else
            {
                if (context.Response.ContentType.Contains("charset=ucs2"))
                {
                    enc = System.Text.Encoding.Unicode;
                }
                else
                {
                    if (context.Response.ContentType.Contains("charset=utf-8") 
                        || resp.ToString().ToLowerInvariant().IndexOf("encoding=\"utf-8\"") > -1)
                    {
                        enc = System.Text.Encoding.UTF8;
                    }
                }
            }
            // Get a response stream and write the response to it.
            byte[] buffer = enc.GetBytes(resp.Length > 0 ? resp.ToString() : " ");// must have some content
            context.Response.ContentLength64 = buffer.Length;
            // This runs after the encoding choice, so a null content type pairs UTF-8 bytes with a
            // matching utf-8 header.
            if (context.Response.ContentType == null)
            {
                context.Response.ContentType = "text/html; charset=utf-8";
            }
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            // Closing the stream ends the response, so nothing can be written to it after this
            // call.
            context.Response.OutputStream.Close();
        }
        /// <summary>
        /// Sends a GET with a 60-second request timeout and a 10-second read/write timeout. It
        /// returns the body text, or an empty string with errorMessage set. A status other than 200
        /// that reaches the check also yields an empty string.
        /// </summary>
        public static string OzDownload(string url, out string errorMessage)
        {
            errorMessage = "";
            string result = "";
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.Timeout = 60000;
                req.ReadWriteTimeout = 10000;
                HttpWebResponse response = (HttpWebResponse)req.GetResponse();
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    errorMessage = "HTTP Request not accepted. HTTP status code: " + response.StatusCode + " (" + response.StatusDescription + ")";
                    return "";
                }
                System.IO.Stream answerStream = response.GetResponseStream();
                if (answerStream == null)
                {
                    throw new Exception("Response stream is null.");
                }
                // StreamReader without an explicit encoding reads the body as UTF-8 unless a
                // byte-order mark says otherwise.
                using (StreamReader sr = new StreamReader(answerStream))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return result;
        }


        /// <summary>
        /// Example: "?a=1&amp;a=2&amp;c&amp;k=x=y" gives a:"1" (the first occurrence wins), c:""
        /// and k:"x=y", because splitting stops at the first '='. Only values pass through
        /// CyneTraStrings.UrlDecode, and keys stay as written. An empty input yields one entry with
        /// an empty key.
        /// </summary>
        public static Dictionary<string, string> QueryStringParse(string querystring)
        {
            if (querystring.StartsWith("?"))
            {
                querystring = querystring.Substring(1, querystring.Length - 1);
            }
            Dictionary<string, string> result = new Dictionary<string, string>();
            string[] parts = querystring.Split('&');
            foreach (string p in parts)
            {
                string key = p;
                string value = "";
                if (p.Contains("="))
                {
                    string[] ps = p.Split(new char[] { '=' }, 2);
                    key = ps[0];
                    value = CyneTraStrings.UrlDecode(ps[1]);
                }
                if (!result.ContainsKey(key))
                {
                    result.Add(key, value);
                }
            }
            return result;
        }
    }



    /// <summary>
    /// Carries a single error message as event data.
    /// </summary>
    public class OzTranslatorErrorEventArgs : EventArgs
    {
        public string ErrorMessage;
        public OzTranslatorErrorEventArgs(string msg) { ErrorMessage = msg; }
    }
}
